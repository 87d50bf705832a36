/*
 * Supplies the selectable values for statistics filters. It can give all stored values of a filter
 * type, or only the values still present in statistics that match the user's current filter
 * profile. A per-type table built in the constructor holds a translation prefix and the delegates
 * that fetch raw strings. Each listing method looks up its entry, gets the strings, orders them
 * through the ordering service and translates them with the prefix. The raw-material method can
 * first rewrite the profile's blend filter by the request's ignore flags, then condenses matching
 * blend parts into one specification per yarn material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.Filters;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;
using BlendPart = Brirefen.Statistics.Domain.StatisticsApi.Models.BlendPart;

namespace Brirefen.Statistics.Core.Providers
{
    public class FilterValueProvider : IFilterValueProvider
    {
        private readonly IStatisticsRepository statisticsRepository;
        private readonly ITranslationProvider translationProvider;
        private readonly IFilterRepository filterRepository;
        private readonly IUserSessionService userSessionService;
        private readonly IOrderingService orderingService;
        /// <summary>
        /// Keyed by filter type; a type absent from this table makes GetFilterMetaData throw. Each
        /// entry's Prefix is passed with the values to the translation provider, e.g.
        /// YarnApplication values are translated under "YarnApplication-".
        /// </summary>
        private readonly Dictionary<EFilterType, FilterMetaData> mapping;

        public FilterValueProvider(IStatisticsRepository statisticsRepository, ITranslationProvider translationProvider, IFilterRepository filterRepository, IUserSessionService userSessionService, IOrderingService orderingService)
        {
            // Missing dependencies fail at construction rather than at the first filter request,
            // since the mapping table below captures statisticsRepository methods as delegates.
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(filterRepository, nameof(filterRepository));
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(orderingService, nameof(orderingService));

            this.statisticsRepository = statisticsRepository;
            this.translationProvider = translationProvider;
            this.filterRepository = filterRepository;
            this.userSessionService = userSessionService;
            this.orderingService = orderingService;

            // Level 1 filters list all their values, level 2 filters the values of the statistics matching the other filters.
            mapping = new Dictionary<EFilterType, FilterMetaData>
            {
                { EFilterType.MaterialState, new FilterMetaData { Prefix = "MaterialStateGroup-", GetDataDelegate = statisticsRepository.GetAllMaterialStateGroupsAsync } },
                { EFilterType.ProcessSequence, new FilterMetaData { Prefix = "ProcessSequenceType-", GetDataDelegate = statisticsRepository.GetAllProcessSequences, GetFilteredDataDelegate = s => s.GetProcessSequenceTypes() } },
                { EFilterType.MaterialStateType, new FilterMetaData { Prefix = "MaterialStateType-", GetFilteredDataDelegate = s => s.GetMaterialStateTypes() } },
                { EFilterType.MaterialStateForm, new FilterMetaData { Prefix = "MaterialStateForm-", GetFilteredDataDelegate = s => s.GetMaterialStateForms() } },
                { EFilterType.YarnApplication, new FilterMetaData { Prefix = "YarnApplication-", GetFilteredDataDelegate = s => s.GetYarnApplications() } },
                { EFilterType.FabricApplication, new FilterMetaData { Prefix = "FabricApplication-", GetFilteredDataDelegate = s => s.GetFabricApplications() } },
                { EFilterType.RawMaterialProcessType, new FilterMetaData { Prefix = "RawMaterialProcessType-", GetFilteredDataDelegate = s => s.GetRawMaterialProcessTypes() } },
                { EFilterType.BrirefenProduct, new FilterMetaData { Prefix = "BrirefenProduct-", GetFilteredDataDelegate = s => s.GetBrirefenProducts() } },
                { EFilterType.BrirefenProductCharacteristic, new FilterMetaData { Prefix = "BrirefenProductCharacteristic-", GetFilteredDataDelegate = s => s.GetBrirefenProductCharacteristics() } },
                { EFilterType.DimensionDefinition, new FilterMetaData { Prefix = "DimensionDefinition-", GetFilteredDataDelegate = s => s.GetDimensionDefinitions() } }
            };
        }

        /// <summary>
        /// Uses the unfiltered GetDataDelegate, so the result ignores the user's filter profile; in
        /// the mapping table only MaterialState and ProcessSequence set that delegate.
        /// </summary>
        public async Task<IList<TranslatedItemWithIcon>> GetFilterItemsAsync(EFilterType filterType)
        {
            var filterMetaData = GetFilterMetaData(filterType);

            // The delegate is the repository method captured in the constructor, invoked anew on
            // every call, so each request reads current data.
            var itemsToTranslate = await filterMetaData.GetDataDelegate().ConfigureAwait(false);
            // Ordering runs on the raw strings, before translation turns them into display items.
            var itemsOrdered = await orderingService.OrderFilterValuesAsync(filterType, itemsToTranslate).ConfigureAwait(false);

            return translationProvider.GetDataStoreTranslationItemsWithIcon(filterMetaData.Prefix, itemsOrdered);
        }

        /// <summary>
        /// Lists only values found in statistics matching the current user's saved filter profile,
        /// after the profile filters of the excluded types are dropped. Any excluded type therefore
        /// no longer narrows the statistics the values come from.
        /// </summary>
        public async Task<IList<TranslatedItemWithIcon>> GetFilterItemsWithCurrentFilterAppliedAndExcludedFiltersAsync(EFilterType filterType, IEnumerable<EFilterType> excludedFilterTypes)
        {
            // Profile filters carry domain filter types, so the excluded API types are converted
            // before comparing.
            var excludedDomainFilters = excludedFilterTypes.ToDomainFilterTypes();
            var userId = await userSessionService.GetUserIdAsync().ConfigureAwait(false);
            // ToList fixes the remaining filters into one list that is handed to the statistics
            // query.
            var filter = (await filterRepository.GetCurrentFilterProfileAsync(userId).ConfigureAwait(false)).Filters.Where(c => !excludedDomainFilters.Contains(c.Type)).ToList();
            var statistics = await statisticsRepository.GetStatisticsByFilterAsync(filter).ConfigureAwait(false);
            var filterMetaData = GetFilterMetaData(filterType);
            // The type's extension method pulls that filter's values out of the matching
            // statistics; types mapped without a filtered delegate have no such step.
            var itemsToTranslate = filterMetaData.GetFilteredDataDelegate(statistics);
            var itemsOrdered = await orderingService.OrderFilterValuesAsync(filterType, itemsToTranslate).ConfigureAwait(false);

            return translationProvider.GetDataStoreTranslationItemsWithIcon(filterMetaData.Prefix, itemsOrdered);
        }

        /// <summary>
        /// Builds, per yarn material, the finenesses, process types and blend-percentage range
        /// found among raw-material blend parts of the statistics that match the profile. With a
        /// filter argument, the blend entry whose Id matches filter.Id and the blend filter as a
        /// whole are relaxed by the Ignore flags before the query runs.
        /// </summary>
        public async Task<IList<RawMaterialFilterSpecification>> GetRawMaterialFilterSpecificationsAsync(IEnumerable<EFilterType> excludedFilterTypes, RawMaterialFilterSpecificationFilter filter = null)
        {
            var excludedDomainFilters = excludedFilterTypes.ToDomainFilterTypes();
            var materialDtos = new List<RawMaterialFilterSpecification>();
            var userId = await userSessionService.GetUserIdAsync().ConfigureAwait(false);
            var allFilters = (await filterRepository.GetCurrentFilterProfileAsync(userId).ConfigureAwait(false)).Filters.Where(c => !excludedDomainFilters.Contains(c.Type)).ToList();

            // Handling of filter specification
            if (filter != null)
            {
                // SingleOrDefault throws if the profile holds more than one blend-ratio filter;
                // with none, the Ignore flags have no effect.
                var materialBlendFilter = allFilters.SingleOrDefault(c => c.Type == EDomainFilterType.RawMaterialBlendRatio);
                if (materialBlendFilter != null)
                {
                    var deserialized = materialBlendFilter.Deserialize<Statistics.Domain.Filters.MaterialBlendFilter>();
                    // Single throws when no blend entry has the requested Id.
                    var filterItem = deserialized.Value.MaterialBlends.Single(c => c.Id == filter.Id);

                    // Only material type
                    if (filter.IgnoreMaterialType)
                    {
                        // Nulling a criterion removes it for this one blend entry only; the other
                        // entries keep theirs.
                        filterItem.YarnMaterial = null;
                    }

                    // Only process type
                    if (filter.IgnoreProcessType)
                    {
                        filterItem.RawMaterialProcessType = null;
                    }

                    // Only Fineness
                    if (filter.IgnoreFineness)
                    {
                        // The fineness criterion is reset through its operator set to Undefined,
                        // not by clearing a value.
                        filterItem.Operator = EDomainOperator.Undefined;
                    }

                    // Only blend ratio
                    if (filter.IgnoreBlendRatio)
                    {
                        filterItem.BlendPercentage = null;
                    }

                    // Only all material types
                    if (filter.IgnoreAllMaterialTypes)
                    {
                        // The "all" flags apply to every blend entry and can be combined with the
                        // per-entry flags above.
                        deserialized.Value.MaterialBlends.ForEach(c => c.YarnMaterial = null);
                    }

                    // Only all blend ratios
                    if (filter.IgnoreAllBlendRatios)
                    {
                        deserialized.Value.MaterialBlends.ForEach(c => c.BlendPercentage = null);
                    }

                    // Only all proccess types
                    if (filter.IgnoreAllProcessTypes)
                    {
                        deserialized.Value.MaterialBlends.ForEach(c => c.RawMaterialProcessType = null);
                    }

                    // Only all Finenesses
                    if (filter.IgnoreAllFinenesses)
                    {
                        deserialized.Value.MaterialBlends.ForEach(c => c.Operator = EDomainOperator.Undefined);
                    }

                    if (filter.EnsureBlendPartnerCount)
                    {
                        // The flag is only ever raised here; false on the request leaves the
                        // stored setting as it was.
                        deserialized.Value.EnsureBlendPartnerCount = true;
                    }

                    var newFilter = deserialized.Serialize();
                    // The edited filter replaces the original one in this local list, which ends
                    // up last after Except and Append.
                    allFilters = allFilters.Except(materialBlendFilter).Append(newFilter).ToList();
                }
            }

            // Queries with the adjusted filter list, so relaxed criteria widen the set of blend
            // parts seen below.
            var statistics = await statisticsRepository.GetStatisticsByFilterAsync(allFilters).ConfigureAwait(false);

            var blendParts = statistics.GetRawMaterialBlends();
            var blendPartsOrdered = await orderingService.OrderBlendPartsAsync(blendParts).ConfigureAwait(false);
            // LINQ GroupBy keeps the first-appearance order of keys and the element order inside
            // each group, so the ordering applied above carries into each group.
            var blendPartByMaterialTypeGroups = blendPartsOrdered.GroupBy(m => m.Material.YarnMaterial);

            foreach (var rawMaterialTypeGroup in blendPartByMaterialTypeGroups)
            {
                var materialDto = materialDtos.SingleOrDefault(m => string.Equals(m.YarnMaterial.OriginalText, rawMaterialTypeGroup.Key, StringComparison.Ordinal));

                if (materialDto == null)
                {
                    // Distinct maximum dtex values become Tex items; the cast to Tex? allows a
                    // null entry. E.g. parts with 1.7, 1.7, 3.3 dtex and one without a value give
                    // [1.7, 3.3, null].
                    var finenesses = rawMaterialTypeGroup.Where(m => m.Material.FinenessMaxDtex.HasValue).Select(m => new Tex(m.Material.FinenessMaxDtex.Value, TexUnit.Dtex)).Distinct().Cast<Tex?>().ToList();
                    if (rawMaterialTypeGroup.Any(c => !c.Material.FinenessMaxDtex.HasValue))
                    {
                        finenesses.Add(null);
                    }
                    // Non-empty process types are deduplicated by grouping on the value, and each
                    // one is translated once under "RawMaterialProcessType-".
                    var processTypes = rawMaterialTypeGroup.Where(c => !string.IsNullOrEmpty(c.Material.RawMaterialProcessType)).Select(f => f.Material.RawMaterialProcessType).GroupBy(f => f)
                        .Select(f => translationProvider.GetDataStoreTranslationItemWithIcon("RawMaterialProcessType-", f.Key)).ToList();
                    // Min over an empty nullable sequence yields null, so the range falls back to
                    // 0, or 100 for the maximum; the int cast truncates. E.g. minimums 12.5 and 30
                    // give 12, and maximums 45.9 and 20 give 45.
                    var valueLow = (int)(rawMaterialTypeGroup.Where(m => m.PartPercentMin.HasValue).Min(f => f.PartPercentMin) ?? 0);
                    var valueHigh = (int)(rawMaterialTypeGroup.Where(m => m.PartPercentMax.HasValue).Max(f => f.PartPercentMax) ?? 100);

                    materialDto = new RawMaterialFilterSpecification
                    {
                        YarnMaterial = translationProvider.GetDataStoreTranslationItemWithIcon("RawMaterialType-", rawMaterialTypeGroup.Key),
                        Finenesses = finenesses,
                        ProcessTypes = processTypes,
                        MaterialPercentageMin = valueLow,
                        MaterialPercentageMax = valueHigh
                    };
                }

                materialDtos.Add(materialDto);
            }

            // The assembled specifications get a final ordering pass before they are returned.
            return await orderingService.OrderRawMaterialFilterSpecificationAsync(materialDtos).ConfigureAwait(false);
        }

        /// <summary>
        /// Throws NotImplementedException for any filter type not in the mapping table, rather than
        /// returning an empty list.
        /// </summary>
        private FilterMetaData GetFilterMetaData(EFilterType filterType)
        {
            if (!mapping.ContainsKey(filterType))
            {
                throw new NotImplementedException($"Filter type '{filterType}' is not implemented yet.");
            }

            return mapping[filterType];
        }

        /// <summary>
        /// A table entry may set either delegate or both; the public method a caller uses decides
        /// which one is invoked.
        /// </summary>
        private class FilterMetaData
        {
            public string Prefix { get; set; }
            public Func<Task<IList<string>>> GetDataDelegate { get; set; }
            public Func<IList<Statistic>, IList<string>> GetFilteredDataDelegate { get; set; }
        }
    }
}
