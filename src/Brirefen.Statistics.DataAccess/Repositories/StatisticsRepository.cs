/*
 * Keeps statistics, material state groupings, process sequences and product characteristic
 * groupings in four JSON file storages, each created lazily from one injected factory on first
 * use. InitializeAsync clears and reloads every storage and reports corruption, while the update
 * methods either merge statistics by header identification or replace a whole grouping list. The
 * read methods combine the stored statistics with the groupings and process sequences, for example
 * mapping a material state group to its types and then to statistics. GetStatisticsByFilterAsync
 * builds one deferred LINQ query from string, material blend and multi-value filters and runs it
 * once at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.DataAccess.Extensions;

namespace Brirefen.Statistics.DataAccess.Repositories
{
	/// <summary>
	/// Implements IStatisticsRepository on top of JSON file storages from the factory; every public
	/// read loads a storage through GetAsync before querying it.
	/// </summary>
	public class StatisticsRepository : IStatisticsRepository
	{
		/// <summary>
		/// Only source of the storages; the constructor rejects null, so the lazy properties below
		/// can use it without a check.
		/// </summary>
		private readonly IJsonFileStorageFactory jsonFileStorageFactory;

		/// <summary>
		/// Backing field stays null until StatisticsJsonFileStorage is first read.
		/// </summary>
		private IJsonFileStorage<Statistic> statisticsJsonFileStorage;
		/// <summary>
		/// Creates the statistics storage on first access and reuses it afterwards; it is the only
		/// storage built with the arguments true and 100, the other three get false and
		/// int.MaxValue.
		/// </summary>
		private IJsonFileStorage<Statistic> StatisticsJsonFileStorage =>
			statisticsJsonFileStorage ?? (statisticsJsonFileStorage = this.jsonFileStorageFactory.CreateFileStorage<Statistic>(true, 100));

		/// <summary>
		/// Lazily created storage for material state groupings, which map a group name to its
		/// material state types.
		/// </summary>
		private IJsonFileStorage<MaterialStateGrouping> materialStateGroupingJsonFileStorage;
		private IJsonFileStorage<MaterialStateGrouping> MaterialStateGroupingJsonFileStorage =>
			materialStateGroupingJsonFileStorage ?? (materialStateGroupingJsonFileStorage = this.jsonFileStorageFactory.CreateFileStorage<MaterialStateGrouping>(false, int.MaxValue));

		/// <summary>
		/// Lazily created storage for process sequences, whose entries carry an order and a
		/// material state type.
		/// </summary>
		private IJsonFileStorage<ProcessSequence> processSequenceJsonFileStorage;
		private IJsonFileStorage<ProcessSequence> ProcessSequenceJsonFileStorage =>
			processSequenceJsonFileStorage ?? (processSequenceJsonFileStorage = this.jsonFileStorageFactory.CreateFileStorage<ProcessSequence>(false, int.MaxValue));

		/// <summary>
		/// Lazily created storage for product characteristic groupings, read back unchanged by
		/// GetBrirefenProductCharacteristicGroupingsAsync.
		/// </summary>
		private IJsonFileStorage<BrirefenProductCharacteristicGrouping> brirefenProductCharacteristicGroupingJsonFileStorage;
		private IJsonFileStorage<BrirefenProductCharacteristicGrouping> BrirefenProductCharacteristicGroupingStorage =>
			brirefenProductCharacteristicGroupingJsonFileStorage ?? (brirefenProductCharacteristicGroupingJsonFileStorage = this.jsonFileStorageFactory.CreateFileStorage<BrirefenProductCharacteristicGrouping>(false, int.MaxValue));


		/// <summary>
		/// True if any of the four storages reports corruption; reading it creates any storage not
		/// yet created.
		/// </summary>
		public bool IsCorrupted =>
			this.StatisticsJsonFileStorage.IsCorrupted ||
			this.MaterialStateGroupingJsonFileStorage.IsCorrupted ||
			this.ProcessSequenceJsonFileStorage.IsCorrupted ||
			this.BrirefenProductCharacteristicGroupingStorage.IsCorrupted;

		public StatisticsRepository(IJsonFileStorageFactory jsonFileStorageFactory)
		{
			// Guard runs before assignment, so a repository never holds a null factory.
			Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));

			this.jsonFileStorageFactory = jsonFileStorageFactory;
		}

		/// <summary>
		/// Initialized the repository
		/// Prepares the local json files if they don't exist yet
		/// </summary>
		/// <returns>True if no files were corrupted</returns>
		public async Task<bool> InitializeAsync()
		{
			// Each storage clears its cache and then loads again, so the corruption flags checked
			// at the end reflect a fresh read rather than earlier cached data.
			await this.StatisticsJsonFileStorage.ClearCache().ConfigureAwait(false);
			await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);
			await this.MaterialStateGroupingJsonFileStorage.ClearCache().ConfigureAwait(false);
			await this.MaterialStateGroupingJsonFileStorage.GetAsync().ConfigureAwait(false);
			await this.ProcessSequenceJsonFileStorage.ClearCache().ConfigureAwait(false);
			await this.ProcessSequenceJsonFileStorage.GetAsync().ConfigureAwait(false);
			await this.BrirefenProductCharacteristicGroupingStorage.ClearCache().ConfigureAwait(false);
			await this.BrirefenProductCharacteristicGroupingStorage.GetAsync().ConfigureAwait(false);

			// Evaluated after all four loads so that corruption in any of the files makes
			// initialization return false.
			return !this.IsCorrupted;
		}

		/// <summary>
		/// Adds missing and updates existing statistics
		/// </summary>
		/// <param name="statistics">New or updated statistics</param>
		/// <returns>Number of updated entries</returns>
		public async Task<int> UpdateStatisticsAsync(IEnumerable<Statistic> statistics)
		{
			// Statistics are matched by StatisticHeader.Identification, so each item must have a
			// header.
			Guard.ArgumentNotNull(statistics, nameof(statistics));

			// Materialized once so the Contains checks below do not enumerate the input again.
			var newIds = statistics.Select(d => d.StatisticHeader.Identification).ToList();

			// Example: stored A, B, C and input B2 (same id as B) and D give the stored list B2,
			// D, A, C; the method returns 2, the input count, not the stored total.
			var currentStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);

			// selects the existing statistics but removes the ones where the new list already contains an updated version
			var updatedDictionary = currentStatistics.Where(d => !newIds.Contains(d.StatisticHeader.Identification));

			// New items come first and are all kept, so two input items with the same id both end
			// up stored.
			var newStatistics = statistics.ToList();         // add all new entries
			newStatistics.AddRange(updatedDictionary);       // add all existing entries, but without the updated ones

			// The whole merged list is written, replacing the previous file content.
			await this.StatisticsJsonFileStorage.SetAsync(newStatistics).ConfigureAwait(false); // Store complete list
			// Counts the input again; it is not the number of stored entries.
			return statistics.Count();
		}

		/// <summary>
		/// Replaces all material state groupings
		/// </summary>
		/// <param name="materialStateGroupings">New material state groupings</param>
		/// <returns>Number of updated entries</returns>
		public async Task<int> UpdateMaterialStateGroupingsAsync(IEnumerable<MaterialStateGrouping> materialStateGroupings)
		{
			Guard.ArgumentNotNull(materialStateGroupings, nameof(materialStateGroupings));

			// Replaces the entire grouping list; groupings not in the input are dropped.
			await this.MaterialStateGroupingJsonFileStorage.SetAsync(materialStateGroupings.ToList()).ConfigureAwait(false);
			return materialStateGroupings.Count();
		}

		/// <summary>
		/// Replaces all process sequences
		/// </summary>
		/// <param name="processSequences">New process sequences</param>
		/// <returns>Number of updated entries</returns>
		public async Task<int> UpdateProcessSequencesAsync(IEnumerable<ProcessSequence> processSequences)
		{
			Guard.ArgumentNotNull(processSequences, nameof(processSequences));
			
			// Replaces the entire process sequence list, as with the groupings above.
			await this.ProcessSequenceJsonFileStorage.SetAsync(processSequences.ToList()).ConfigureAwait(false);
			return processSequences.Count();
		}

		/// <summary>
		/// Replaces all product characteristic groupings
		/// </summary>
		/// <param name="brirefenProductCharacteristicGroupings">New product characteristic groupings</param>
		/// <returns>Number of updated entries</returns>
		public async Task<int> UpdateBrirefenProductCharacteristicGroupingsAsync(IEnumerable<BrirefenProductCharacteristicGrouping> brirefenProductCharacteristicGroupings)
		{
			Guard.ArgumentNotNull(brirefenProductCharacteristicGroupings, nameof(brirefenProductCharacteristicGroupings));

			// Replaces all product characteristic groupings with the given list.
			await this.BrirefenProductCharacteristicGroupingStorage.SetAsync(brirefenProductCharacteristicGroupings.ToList()).ConfigureAwait(false);
			return brirefenProductCharacteristicGroupings.Count();
		}

		/// <summary>
		/// Deletes all given statistics
		/// </summary>
		/// <param name="statistics">Statistics to be deleted</param>
		public async Task DeleteStatisticsAsync(IEnumerable<Statistic> statistics)
		{
			Guard.ArgumentNotNull(statistics, nameof(statistics));

			// Deletion matches by identification only; other fields of the given statistics are
			// not compared, and ids not found are ignored.
			var statisticsToDelete = statistics.Select(d => d.StatisticHeader.Identification).ToList();

			var currentStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);
			var newStatistics = currentStatistics.Where(d => !statisticsToDelete.Contains(d.StatisticHeader.Identification)).ToList();

			// Writes the remaining statistics back as the complete list.
			await this.StatisticsJsonFileStorage.SetAsync(newStatistics).ConfigureAwait(false);
		}

		/// <summary>
		/// Asyncly deletes all statistics
		/// </summary>
		public async Task DeleteAllStatisticsAsync()
		{
			// An empty list is stored, so later reads return no statistics rather than failing.
			await this.StatisticsJsonFileStorage.SetAsync(new List<Statistic>()).ConfigureAwait(false);
		}

		/// <summary>
		/// Asyncly gets all headers of the currently cached statistics
		/// </summary>
		/// <returns>All headers of the currently cached statistics</returns>
		public async Task<IList<StatisticHeader>> GetAllStatisticHeadersAsync()
		{
			var result = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);
			// Header extraction is left to the GetStatisticHeaders extension on the loaded list.
			return result.GetStatisticHeaders();
		}
		
		/// <summary>
		/// Asyncly gets all material state groups of the currently cached statistics
		/// </summary>
		/// <returns>All material state groups of the currently cached statistics</returns>
		public async Task<IList<string>> GetAllMaterialStateGroupsAsync()
		{
			// Collects the material state types present in the stored statistics.
			var cachedStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);
			var materialStateTypes = cachedStatistics.GetMaterialStateTypes();
			var materialStateGroupings = await this.MaterialStateGroupingJsonFileStorage.GetAsync().ConfigureAwait(false);

			// Keeps only groups with at least one type that occurs in a statistic, so groups with
			// no matching data are left out.
			return materialStateGroupings
				.Where(d => d.MaterialStateTypes.Any(t => materialStateTypes.Contains(t)))
				.GetMaterialStateGroups();
		}

		/// <summary>
		/// Asyncly gets all material state types for a given material state group
		/// </summary>
		/// <param name="materialStateGroup">Material state group</param>
		/// <returns>List of material state types</returns>
		public async Task<IList<string>> GetMaterialStateTypesByMaterialStateGroupAsync(string materialStateGroup)
		{
			// Single throws InvalidOperationException unless exactly one grouping has this group
			// name under ordinal comparison.
			var materialStateGrouping = await this.MaterialStateGroupingJsonFileStorage.GetAsync().ConfigureAwait(false);
			return materialStateGrouping
				.Single(d => string.Equals(d.MaterialStateGroup, materialStateGroup, StringComparison.Ordinal))
				.MaterialStateTypes;
		}

		/// <summary>
		/// Asyncly gets all statistics for a given material state group
		/// </summary>
		/// <param name="materialStateGroup">Material state group</param>
		/// <returns>A list of statistics</returns>
		public async Task<IList<Statistic>> GetStatisticsByMaterialStateGroupAsync(string materialStateGroup)
		{
			// Resolves group to types first, so an unknown or duplicated group throws here before
			// any statistics are read.
			var materialStateTypes = await this.GetMaterialStateTypesByMaterialStateGroupAsync(materialStateGroup).ConfigureAwait(false);

			var cachedStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);
			// Example: group types X and Y return every statistic whose MaterialStateType is X or
			// Y.
			return cachedStatistics
				.Where(d => materialStateTypes.Contains(d.StatisticsDescription.MaterialStateType))
				.ToList();
		}

		/// <summary>
		/// Asyncly gets the material state group by a given material state types
		/// </summary>
		/// <param name="materialStateType">Material state type</param>
		/// <returns>The material state group name</returns>
		public async Task<string> GetMaterialStateGroupByMaterialStateTypeAsync(string materialStateType)
		{
			// The type must appear in exactly one grouping; zero or several matches make Single
			// throw.
			var materialStateGrouping = await this.MaterialStateGroupingJsonFileStorage.GetAsync().ConfigureAwait(false);
			return materialStateGrouping
				.Single(d => d.MaterialStateTypes.Contains(materialStateType))
				.MaterialStateGroup;
		}

		/// <summary>
		/// Asyncly gets all material state types by a given process sequence type
		/// </summary>
		/// <param name="processSequenceType">process sequence</param>
		/// <returns>A list of material state types</returns>
		public async Task<IList<string>> GetMaterialStateTypesByProcessSequenceAsync(string processSequenceType)
		{
			// Single requires exactly one sequence with this type; its entries are returned sorted
			// by Order, not in stored order.
			var processSequences = await this.ProcessSequenceJsonFileStorage.GetAsync().ConfigureAwait(false);
			return processSequences
				.Single(d => string.Equals(d.ProcessSequenceType, processSequenceType, StringComparison.Ordinal))
				.Entries
				.OrderBy(d => d.Order)
				.Select(d => d.MaterialStateType)
				.ToList();
		}

		/// <summary>
		/// Returns the process sequence types found in the stored statistics, not the stored
		/// process sequence records.
		/// </summary>
		public async Task<IList<string>> GetAllProcessSequences()
		{
			var cachedStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);
			return cachedStatistics.GetProcessSequenceTypes();
		}

		public async Task<Statistic> GetStatisticByIdentifierAsync(string statisticIdentifier)
		{
			// Null or empty identifiers are rejected before the storage is read.
			Guard.ArgumentNotNullOrEmpty(statisticIdentifier, nameof(statisticIdentifier));
			var cachedStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);

			// Throws if no statistic or more than one statistic has this identification.
			return cachedStatistics
				.Single(d => string.Equals(d.StatisticHeader.Identification, statisticIdentifier, StringComparison.Ordinal));
		}
		
		/// <summary>
		/// All filters are combined with AND; only a MultiValueOrFilter combines its own values
		/// with OR. The query stays deferred until ToList at the end.
		/// </summary>
		public async Task<IList<Statistic>> GetStatisticsByFilterAsync(IEnumerable<Filter> filters)
		{
			Guard.ArgumentNotNull(filters, nameof(filters));

			var cachedStatistics = await this.StatisticsJsonFileStorage.GetAsync().ConfigureAwait(false);

			// Select all items -> it will be filtered by the given filter
			var query = cachedStatistics.Where(d => true);


			// Handle the default StringFilter
			IList<MaterialStateGrouping> materialStateGroupings = new List<MaterialStateGrouping>();
			// Groupings are loaded only when a MaterialState filter exists; otherwise the lambda
			// below sees the empty list and is never called.
			var materialStateTypeFilter = filters.FirstOrDefault(d => d.Type == EDomainFilterType.MaterialState);
			if (materialStateTypeFilter != null)
			{
				materialStateGroupings = (await this.MaterialStateGroupingJsonFileStorage.GetAsync().ConfigureAwait(false)).ToList();
			}

			// Maps each supported filter type to a predicate taking a statistic and one string
			// value; both the single string and the multi-value paths use this table.
			var stringFilterFunctions = new Dictionary<EDomainFilterType, Func<Statistic, string, bool>>
			{
				{ EDomainFilterType.MaterialState, (d, v) => d.StatisticsDescription.ProcessSequenceType == null && materialStateGroupings.Single(g => string.Equals(g.MaterialStateGroup, v, StringComparison.Ordinal)).MaterialStateTypes.Contains(d.StatisticsDescription.MaterialStateType)},
				{ EDomainFilterType.ProcessSequence, (d, v) => string.Equals(d.StatisticsDescription.ProcessSequenceType, v, StringComparison.Ordinal) },
				{ EDomainFilterType.MaterialStateType, (d, v) => string.Equals(d.StatisticsDescription.MaterialStateType, v, StringComparison.Ordinal) },
				{ EDomainFilterType.MaterialStateForm, (d, v) => string.Equals(d.StatisticsDescription.MaterialStateForm, v, StringComparison.Ordinal)},
				{ EDomainFilterType.YarnMaterial, (d, v) => d.StatisticsDescription.Blend.Parts.Any(bp => string.Equals(bp.Material.YarnMaterial, v, StringComparison.Ordinal))},
				{ EDomainFilterType.RawMaterialProcessType, (d,v) => d.HasRawMaterialProcessType(v) },
				{ EDomainFilterType.BrirefenProduct, (d, v) => string.Equals(d.StatisticsDescription.BrirefenProduct, v, StringComparison.Ordinal)},
				{ EDomainFilterType.BrirefenProductCharacteristic, (d, v) => d.HasBrirefenProductCharacteristic(v)},
				{ EDomainFilterType.FabricApplication, (d, v) => string.Equals(d.StatisticsDescription.FabricApplication, v, StringComparison.Ordinal)},
				{ EDomainFilterType.YarnApplication, (d, v) => string.Equals(d.StatisticsDescription.YarnApplication, v, StringComparison.Ordinal)},
				{ EDomainFilterType.DimensionDefinition, (d,v) => string.Equals(d.StatisticsDescription.DimensionDefinition, v, StringComparison.Ordinal) },
			};

			// String filters are recognized by a DataType equal to the full name of System.String;
			// filters with any other DataType are skipped in this loop.
			var stringFilterName = typeof(string).FullName;
			foreach (var filter in filters.Where(f => string.Equals(f.DataType, stringFilterName, StringComparison.Ordinal)))
			{
				// An unsupported filter type throws while the query is being built, before any
				// statistic is evaluated.
				if (stringFilterFunctions.ContainsKey(filter.Type))
				{
					var filterFunction = stringFilterFunctions[filter.Type];
					// The value is copied into a local so each Where clause keeps the value of its
					// own filter.
					var v = filter.Value;
					// Each string filter narrows the query further, so two filters of the same
					// type require both values to match.
					query = query.Where(d => filterFunction(d, v));
				}
				else
				{
					throw new NotImplementedException($"Filter type '{filter.Type}' is not implemented yet.");
				}
			}
			
			// Handle Material Blend Filters
			query = GetStatisticsByMaterialBlend(query, filters);

			// Handle MultiValueOrFilters
			var multiValueOrFilterName = typeof(Brirefen.Statistics.Domain.Filters.MultiValueOrFilter).FullName;
			// Each MultiValueOrFilter adds one Where clause that passes a statistic if any of its
			// values matches.
			foreach (var filter in filters.Where(f => string.Equals(f.DataType, multiValueOrFilterName, StringComparison.Ordinal)))
			{
				// The filter value is deserialized into a MultiValueOrFilter to get its list of
				// values.
				var filterValues = filter.DeserializeValue<Brirefen.Statistics.Domain.Filters.MultiValueOrFilter>().Values;

				if (stringFilterFunctions.ContainsKey(filter.Type))
				{
					var filterFunction = stringFilterFunctions[filter.Type];
					// Example: YarnMaterial with values A and B keeps statistics whose blend
					// contains A or B.
					query = query.Where(_ => filterValues.Any(v => filterFunction(_, v)));
				}
				else
				{
					throw new NotImplementedException($"Filter type '{filter.Type}' is not implemented yet.");
				}
			}

			// The query runs here, so a MaterialState group missing from the groupings throws from
			// Single only now.
			return query.ToList();
		}

		/// <summary>
		/// Applies only the first filter whose DataType names MaterialBlendFilter; later ones are
		/// ignored.
		/// </summary>
		private static IEnumerable<Statistic> GetStatisticsByMaterialBlend(IEnumerable<Statistic> query, IEnumerable<Filter> filters)
		{
			var materialBlendFilterName = typeof(Brirefen.Statistics.Domain.Filters.MaterialBlendFilter).FullName;
			var materialBlendFilter = filters.FirstOrDefault(d => string.Equals(d.DataType, materialBlendFilterName, StringComparison.Ordinal));

			if (materialBlendFilter != null)
			{
				var materialBlendFilterValue = materialBlendFilter.DeserializeValue<Brirefen.Statistics.Domain.Filters.MaterialBlendFilter>();

				// Every blend item must match the statistic, so the items are combined with AND.
				foreach (var materialBlendFilterItem in materialBlendFilterValue.MaterialBlends)
				{
					query = query.Where(d => d.MatchesMaterialBlendFilterItem(materialBlendFilterItem));
				}

				// Example: two blend items with EnsureBlendPartnerCount keep only blends of
				// exactly two parts; without it, blends of two or more parts pass.
				if (materialBlendFilterValue.EnsureBlendPartnerCount)
				{
					query = query.Where(d => d.StatisticsDescription.Blend.Parts.Count == materialBlendFilterValue.MaterialBlends.Count());
				}
				else
				{
					// Show all blends that are equal or more complex than the given filtered items
					query = query.Where(d => d.StatisticsDescription.Blend.Parts.Count >= materialBlendFilterValue.MaterialBlends.Count());
				}
			}

			// Returns the query still deferred; the caller enumerates it.
			return query;
		}

		public async Task<IList<BrirefenProductCharacteristicGrouping>> GetBrirefenProductCharacteristicGroupingsAsync()
		{
			var grouping = await this.BrirefenProductCharacteristicGroupingStorage.GetAsync().ConfigureAwait(false);
			// ToList copies the loaded items into a new list before returning it.
			return grouping.ToList();
		}
	}
}
