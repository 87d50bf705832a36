/*
 * Decides which filter types may be applied next, based on the first filter level: either a
 * material state group or a process sequence type. Two fixed tables map each group or sequence
 * name to its specific filters, and each table has a companion list of filters allowed in every
 * case. A lookup unions the specific entries with that list. GetPossibleFiltersAsync reads the
 * first level from the filter service, while GetPossibleFiltersByStatisticAsync derives it from a
 * statistic's description and uses the repository to map the statistic's material state type to a
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    public class FilterSelectionProvider : IStatisticFilterSelectionProvider, IFilterSelectionProvider
    {
        private readonly IFilterService filterService;
        private readonly IStatisticsRepository statisticRepository;
        private readonly List<EFilterType> alwaysPossibleMaterialStateGroupFilters;
        /// <summary>
        /// Keyed by material state group name. A name missing here makes
        /// GetPossibleFiltersByMaterialStateGroup throw KeyNotFoundException from the dictionary
        /// indexer, because keys are compared with the default case-sensitive string comparer.
        /// </summary>
        private readonly Dictionary<string, IList<EFilterType>> materialStateGroupMapping;
        private readonly List<EFilterType> alwaysPossibleProcessSequenceFilters;
        /// <summary>
        /// Keyed by process sequence type. Entries with an empty list leave only the
        /// always-possible process sequence filters, and unknown names throw the same way as in the
        /// material state group table.
        /// </summary>
        private readonly Dictionary<string, IList<EFilterType>> processSequenceMapping;

        /// <summary>
        /// Constructs a new FilterSelectionProvider.
        /// </summary>
        /// <param name="filterService">Filter service.</param>
        /// <param name="statisticRepository">Service for receiving statistic metadata.</param>
        /// <exception cref="System.ArgumentNullException">filterService or statisticRepository can not be null.</exception>
        public FilterSelectionProvider(IFilterService filterService, IStatisticsRepository statisticRepository)
        {
            Guard.ArgumentNotNull(filterService, nameof(filterService));
            Guard.ArgumentNotNull(statisticRepository, nameof(statisticRepository));

            this.filterService = filterService;
            this.statisticRepository = statisticRepository;

            // Unlike the process sequence list, this one has no YarnType, so YarnType appears only
            // for groups whose own entry lists it, such as Sliver, Roving and Yarn.
            alwaysPossibleMaterialStateGroupFilters = new List<EFilterType>
            {
                EFilterType.MaterialStateType,
                EFilterType.MaterialStateForm,
                EFilterType.YarnApplication,
                EFilterType.FabricApplication,
                EFilterType.RawMaterialBlendRatio,
                EFilterType.BrirefenStatisticsClearingAnalysis,
                EFilterType.MachinePosition,
                EFilterType.BrirefenStatisticsStandardClassification,
                EFilterType.BrirefenStatisticsMultiCut,
                EFilterType.Filling
            };

            materialStateGroupMapping = new Dictionary<string, IList<EFilterType>>
            {
                { "Fiber", new List<EFilterType>() { EFilterType.Count } },
                { "Sliver", new List<EFilterType>() { EFilterType.Count, EFilterType.SliverType, EFilterType.YarnType } },
                { "Roving", new List<EFilterType>() { EFilterType.SliverType, EFilterType.YarnType } },
                { "Yarn", new List<EFilterType>() { EFilterType.Count, EFilterType.YarnConeWinding, EFilterType.YarnType } }
            };

            alwaysPossibleProcessSequenceFilters = new List<EFilterType>
            {
                EFilterType.ProcessSequence,
                EFilterType.MaterialStateForm,
                EFilterType.YarnApplication,
                EFilterType.FabricApplication,
                EFilterType.RawMaterialBlendRatio,
                EFilterType.BrirefenStatisticsClearingAnalysis,
                EFilterType.YarnType,
                EFilterType.MachinePosition,
                EFilterType.BrirefenStatisticsStandardClassification,
                EFilterType.BrirefenStatisticsMultiCut,
                EFilterType.Filling
            };

            processSequenceMapping = new Dictionary<string, IList<EFilterType>>
            {
                { "BaleToRoving", new List<EFilterType>() { EFilterType.SliverType } },
                { "CopToPackage", new List<EFilterType>() { EFilterType.YarnConeWinding } },
                { "CardMatToSliver", new List<EFilterType>() { EFilterType.SliverType } },
                { "ComberLapToComberSliver", new List<EFilterType>() { EFilterType.SliverType } },
                { "PackageToFabric", new List<EFilterType>() { EFilterType.YarnConeWinding } },
                { "BaleToCardMat", new List<EFilterType>() { EFilterType.SliverType } },
                { "BaleToPackage", new List<EFilterType>() },
                { "CardSliverToFinisherSliver", new List<EFilterType>() },
                { "RovingToCop", new List<EFilterType>() },
                { "SliverToPackage", new List<EFilterType>() },
                { "RovingToPackage", new List<EFilterType>() }
            };
        }

        /// <inheritdoc/>
        public async Task<IList<EFilterType>> GetPossibleFiltersAsync()
        {
            // The material state group is checked before the process sequence, so when both are
            // selected the material state group decides. A null or empty value falls through to
            // the next level.
            var materialStateGroup = await filterService.GetSingleFilterAsync(EFilterType.MaterialState).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(materialStateGroup))
            {
                return GetPossibleFiltersByMaterialStateGroup(materialStateGroup);
            }

            var processSequenceType = await filterService.GetSingleFilterAsync(EFilterType.ProcessSequence).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(processSequenceType))
            {
                return GetPossibleFiltersByProcessSequenceType(processSequenceType);
            }

            // Neither first-level filter is set, so no filter set can be chosen.
            throw new InvalidOperationException("The first filter level is not defined.");
        }

        /// <inheritdoc/>
        public async Task<IList<EFilterType>> GetPossibleFiltersByStatisticAsync(Statistic statistic)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));

            // The order here is the reverse of GetPossibleFiltersAsync: a statistic with a process
            // sequence type uses it without asking the repository for a material state group.
            var processSequenceType = statistic.StatisticsDescription.ProcessSequenceType;
            if (!string.IsNullOrEmpty(processSequenceType))
            {
                return GetPossibleFiltersByProcessSequenceType(processSequenceType);
            }

            var materialStateGroup = await statisticRepository.GetMaterialStateGroupByMaterialStateTypeAsync(statistic.StatisticsDescription.MaterialStateType).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(materialStateGroup))
            {
                return GetPossibleFiltersByMaterialStateGroup(materialStateGroup);
            }

            throw new InvalidOperationException($"Can not determine material state group or process sequence type for statistic '{statistic.StatisticHeader.Identification}'");
        }

        private IList<EFilterType> GetPossibleFiltersByMaterialStateGroup(string materialStateGroup)
        {
            // Union keeps the group-specific filters first, then appends the always-possible ones
            // not already present. ToList returns a new list on each call, so changes callers make
            // to the result do not reach the tables. For Yarn this gives Count, YarnConeWinding
            // and YarnType followed by the ten always-possible filters, 13 in all.
            return materialStateGroupMapping[materialStateGroup].Union(alwaysPossibleMaterialStateGroupFilters).ToList();
        }

        private IList<EFilterType> GetPossibleFiltersByProcessSequenceType(string processSequenceType)
        {
            // For CopToPackage the result is YarnConeWinding plus the eleven always-possible
            // filters, 12 in all. For RovingToCop, whose entry is empty, only the eleven remain.
            return processSequenceMapping[processSequenceType].Union(alwaysPossibleProcessSequenceFilters).ToList();
        }
    }
}
