/*
 * Stores per-user filter profiles, each holding a list of typed filters, in one JSON file storage
 * that is created on first use. Every change follows the same cycle: read the whole profile list,
 * find the target by Id or by user, change it in memory, then write the whole list back with
 * SetAsync. Each user has a working "current" profile, marked by IsCurrent, next to named saved
 * profiles. InitializeCurrentFilterProfileAsync must run for a user before the methods that edit
 * that user's current profile, because those methods dereference the lookup result without a null
 * check.
 */
namespace Brirefen.Statistics.DataAccess.Repositories
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Brirefen.Statistics.DataAccess.Contract;
	using Brirefen.Statistics.DataAccess.Contract.Domain;
	using Brirefen.Statistics.Domain;
	using Brirefen.Statistics.Helpers;

	public class FilterRepository : IFilterRepository
	{
		#region Members

		private readonly IJsonFileStorageFactory jsonFileStorageFactory;

		/// <summary>
		/// Backing field for the lazily created storage; stays null until JsonFileStorage is first
		/// read.
		/// </summary>
		private IJsonFileStorage<FilterProfile> jsonFileStorage;
		private IJsonFileStorage<FilterProfile> JsonFileStorage
		{
			get
			{
				// Creates the storage once, on first access, and reuses it for all later calls.
				this.jsonFileStorage = this.jsonFileStorage ?? this.jsonFileStorageFactory.CreateFileStorage<FilterProfile>(false, int.MaxValue);
				return this.jsonFileStorage;
			}
		}

		#endregion Members

		#region Properties

		public bool IsCorrupted
		{
			get
			{
				return this.JsonFileStorage.IsCorrupted;
			}
		}

		#endregion Properties

		#region Constructors

		public FilterRepository(IJsonFileStorageFactory jsonFileStorageFactory)
		{
			Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));

			this.jsonFileStorageFactory = jsonFileStorageFactory;
		}

		#endregion Constructors

		#region Methods

		public async Task<bool> InitializeAsync()
		{
			// The cache is cleared before loading, so the read below comes from storage rather
			// than from earlier state, and IsCorrupted then reflects that load.
			await this.JsonFileStorage.ClearCache().ConfigureAwait(false);
			await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			return !this.IsCorrupted;
		}

		#endregion Methods



		#region IFilterRepository Members

		public async Task<int> CreateFilterProfileAsync(FilterProfile filterProfile)
		{
			Guard.ArgumentNotNull(filterProfile, nameof(filterProfile));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			// The new Id is one more than the highest stored Id, with DefaultIfEmpty giving 0 for
			// an empty store: Ids {1, 4} give 5, and no profiles gives 1. Any Id already set on
			// the argument is overwritten.
			var id = filterProfiles.Select(d => d.Id).DefaultIfEmpty().Max() + 1;
			filterProfile.Id = id;
			filterProfiles.Add(filterProfile);
			await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
			return filterProfile.Id;
		}

		public async Task<IList<FilterProfile>> GetFilterProfilesAsync(string userId)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			// Only exact ordinal matches on UserId count. The user's current profile is included,
			// and results are sorted by Name.
			return filterProfiles
				.Where(d => string.Equals(d.UserId, userId, StringComparison.Ordinal))
				.OrderBy(d => d.Name)
				.ToList();
		}

		public async Task<FilterProfile> GetCurrentFilterProfileAsync(string userId)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			return GetCurrentFilterProfile(filterProfiles, userId);
		}

		public async Task SetCurrentFilterProfileNameAsync(string userId, string name)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));
			Guard.ArgumentNotNullOrEmpty(name, nameof(name));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			// Throws if the user has no current profile, since the lookup then returns null.
			GetCurrentFilterProfile(filterProfiles, userId).Name = name;
			await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
		}

		public async Task<int> InitializeCurrentFilterProfileAsync(string userId)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			var filterProfile = GetCurrentFilterProfile(filterProfiles, userId);
			// A current profile is created only when none exists, so repeated calls return the
			// same Id and do not write again.
			if (filterProfile == null)
			{
				// Same Id rule as CreateFilterProfileAsync: the highest stored Id plus one, or 1
				// when the store is empty.
				var id = filterProfiles.Select(d => d.Id).DefaultIfEmpty().Max() + 1;
				filterProfile = new FilterProfile
								{
									IsCurrent = true,
									UserId = userId,
									Id = id,
									Filters = new List<Filter>(),
									ViewMode = EDomainViewMode.Undefined,
									IsFullyDefined = false
								};
				filterProfiles.Add(filterProfile);
				await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
			}

			return filterProfile.Id;
		}

		public async Task<ExistsResult> ExistsAsync(string userId, string name)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));
			Guard.ArgumentNotNullOrEmpty(name, nameof(name));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			// The current profile is skipped, so only saved profiles count as name clashes. A miss
			// returns (false, 0).
			var filterProfile = filterProfiles
			 .Where(d => !d.IsCurrent)
			 .Where(d => string.Equals(d.UserId, userId, StringComparison.Ordinal))
			 .Where(d => string.Equals(d.Name, name, StringComparison.Ordinal))
			 .FirstOrDefault();
			if (filterProfile != null)
			{
				return new ExistsResult(true, filterProfile.Id);
			}
			else
			{
				return new ExistsResult(false, 0);
			}
		}

		public async Task CopyToCurrentFilterProfileAsync(int filterProfileId)
		{
			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			// Single throws when no profile has this Id. The owner's current profile is then
			// looked up by that profile's UserId.
			var filterProfilePersist = filterProfiles.Single(d => d.Id == filterProfileId);
			var filterProfileCurrent = GetCurrentFilterProfile(filterProfiles, filterProfilePersist.UserId);
			filterProfileCurrent.Name = filterProfilePersist.Name;
			filterProfileCurrent.ViewMode = filterProfilePersist.ViewMode;
			// The new list copies only the references, so the current and saved profiles share the
			// Filter objects but not the list. Id and IsCurrent of the current profile are left
			// unchanged.
			filterProfileCurrent.Filters = new List<Filter>(filterProfilePersist.Filters);
			filterProfileCurrent.IsFullyDefined = filterProfilePersist.IsFullyDefined;
			await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
		}

		public async Task ClearCurrentFilterProfileAsync(string userId, IEnumerable<EDomainFilterType> exceptFilterTypes)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));
			Guard.ArgumentNotNull(exceptFilterTypes, nameof(exceptFilterTypes));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			var filterProfile = GetCurrentFilterProfile(filterProfiles, userId);
			// Keeps only the filters whose type is listed in exceptFilterTypes; an empty list
			// removes them all. ViewMode and IsFullyDefined are kept.
			var filters = filterProfile.Filters.Where(d => exceptFilterTypes.Contains(d.Type)).ToList();
			filterProfile.Name = null;
			filterProfile.Filters = filters;
			await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
		}

		public async Task DeleteFilterProfileAsync(int filterProfileId)
		{
			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			// Writes a new list without the matching profile. An unknown Id writes the list back
			// unchanged and raises no error.
			var filterProfilesNew = filterProfiles.Where(d => d.Id != filterProfileId).ToList();
			await this.JsonFileStorage.SetAsync(filterProfilesNew).ConfigureAwait(false);
		}

		public async Task<FilterProfile> GetFilterProfileAsync(int filterProfileId)
		{
			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			return filterProfiles.SingleOrDefault(d => d.Id == filterProfileId);
		}

		public async Task RenameFilterProfileAsync(int filterProfileId, string name)
		{
			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			filterProfiles.Single(d => d.Id == filterProfileId).Name = name;
			await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
		}

		public async Task<int> SetFilterAsync<T>(int filterProfileId, EDomainFilterType filterType, T value) where T : class
		{
			Guard.ArgumentNotNull(value, nameof(value));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			var filterProfile = filterProfiles.Single(d => d.Id == filterProfileId);
			// A profile whose Filters is null is treated as having no filters.
			var filters = new List<Filter>();
			if (filterProfile.Filters != null)
			{
				// Any existing filter of the same type is dropped, so the list holds at most one
				// filter per type, which GetFilterAsync<T> relies on.
				filters = filterProfile.Filters.Where(d => d.Type != filterType).ToList();
			}

			Filter filter;
			// Strings are stored as they are; other values go through Filter<T>.Serialize.
			// DataType records typeof(T).FullName either way.
			if (value is string s)
			{
				filter = new Filter { Type = filterType, DataType = typeof(T).FullName, Value = s };
			}
			else
			{
				filter = new Filter<T> { Type = filterType, DataType = typeof(T).FullName, Value = value }.Serialize();
			}

			filters.Add(filter);
			filterProfile.Filters = filters;
			await this.JsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
			// Always returns 1 once the write completes.
			return 1;
		}

		public async Task<Filter> GetFilterAsync(int filterProfileId, EDomainFilterType type)
		{
			// Delegates to the string overload. The as cast yields null when no filter of that
			// type exists.
			return await this.GetFilterAsync<string>(filterProfileId, type).ConfigureAwait(false) as Filter;
		}

		public async Task<Filter<T>> GetFilterAsync<T>(int filterProfileId, EDomainFilterType type)
		{
			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			var filters = filterProfiles.Single(d => d.Id == filterProfileId).Filters;
			// Gives null when Filters is null or when no filter has this type. SingleOrDefault
			// throws if two filters share a type.
			var filter = filters?.SingleOrDefault(d => d.Type == type);
			return filter?.Deserialize<T>();
		}

		public async Task RemoveFilterAsync(int filterProfileId, EDomainFilterType type)
		{
			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			var filterProfile = filterProfiles.Single(d => d.Id == filterProfileId);
			var filters = filterProfile.Filters.Where(d => d.Type != type).ToList();
			filterProfile.Filters = filters;
			// The backing field is non-null here only because the JsonFileStorage property was
			// read earlier in this method.
			await this.jsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
		}

		public async Task SetCurrentFilterProfileViewModeAsync(string userId, EDomainViewMode viewMode)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			GetCurrentFilterProfile(filterProfiles, userId).ViewMode = viewMode;
			await this.jsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
		}

		public async Task SetCurrentFilterProfileIsFullyDefinedAsync(string userId, bool isFullyDefined)
		{
			Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));

			var filterProfiles = await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			var filterProfile = GetCurrentFilterProfile(filterProfiles, userId);
			// Writes only when the flag actually changes, so a call that sets the same value
			// touches no storage.
			if (filterProfile.IsFullyDefined != isFullyDefined)
			{
				filterProfile.IsFullyDefined = isFullyDefined;
				await this.jsonFileStorage.SetAsync(filterProfiles).ConfigureAwait(false);
			}
		}

		#endregion IFilterRepository Members



		#region Private Methods

		/// <summary>
		/// Returns the first profile of the user flagged IsCurrent, matching UserId by ordinal
		/// comparison, or null when there is none.
		/// </summary>
		private static FilterProfile GetCurrentFilterProfile(IList<FilterProfile> filterProfiles, string userId)
		{
			return filterProfiles
				.Where(d => string.Equals(d.UserId, userId, StringComparison.Ordinal))
				.Where(d => d.IsCurrent)
				.FirstOrDefault();
		}

		#endregion Private Methods
	}
}
