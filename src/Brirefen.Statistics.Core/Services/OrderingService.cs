/*
 * Sorts filter values, filter types, raw material specifications, blend items, units, blend parts
 * and statistics into a configured display order. Each public method loads a
 * DomainModelEnumOrdering from the repository on every call and sorts items by where their text
 * sits in one of that model's ordered string lists. The constructor builds three lookup tables:
 * filter type to value list, filter type to rank, and a list of statistic sort criteria that
 * OrderStatisticsAsync ranks and chains into one multi-key sort. IndexOf gives -1 for text that is
 * not in a list, so unlisted items sort ahead of listed ones. OrderBy is stable, so items with
 * equal keys keep their input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    public class OrderingService : IOrderingService
    {
        private readonly IEnumOrderingRepository enumOrderingRepository;
        /// <summary>
        /// Maps each filter type whose values can be ordered to the ordered value list in the
        /// ordering model. OrderFilterValuesAsync rejects any filter type missing from this table,
        /// for example RawMaterialBlendRatio.
        /// </summary>
        private readonly IDictionary<EFilterType, Func<DomainModelEnumOrdering, IList<string>>> mapping;
        /// <summary>
        /// Maps a filter type to its rank among filter types. A missing order object yields
        /// int.MaxValue, which puts that type at the end.
        /// </summary>
        private readonly IDictionary<EFilterType, Func<DomainModelEnumOrdering, int?>> filterTypeMapping;
        /// <summary>
        /// Sort criteria for OrderStatisticsAsync. In the entries below, each one sets exactly one
        /// of the three selectors.
        /// </summary>
        private readonly List<StatisticOrder> statisticOrders;

        public OrderingService(IEnumOrderingRepository enumOrderingRepository)
        {
            Guard.ArgumentNotNull(enumOrderingRepository, nameof(enumOrderingRepository));

            this.enumOrderingRepository = enumOrderingRepository;
            this.mapping = new Dictionary<EFilterType, Func<DomainModelEnumOrdering, IList<string>>>
            {
                { EFilterType.MaterialState, o => o.GetMaterialStateGroupOrder() },
                { EFilterType.ProcessSequence, o => o.GetProcessSequenceTypeOrder() },
                { EFilterType.FabricApplication, o => o.GetFabricApplicationOrder() },
                { EFilterType.MaterialStateForm, o => o.GetMaterialStateFormOrder() },
                { EFilterType.MaterialStateType, o => o.GetMaterialStateTypeOrder() },
                { EFilterType.RawMaterialProcessType, o => o.GetRawMaterialProcessTypeOrder() },
                { EFilterType.BrirefenProduct, o => o.GetBrirefenProductOrder() },
                { EFilterType.BrirefenProductCharacteristic, o => o.GetBrirefenProductCharacteristicOrder() },
                { EFilterType.YarnApplication, o => o.GetYarnApplicationOrder() },
                { EFilterType.DimensionDefinition, o => o.GetDimensionDefinitionOrder() },
            };

            this.filterTypeMapping = new Dictionary<EFilterType, Func<DomainModelEnumOrdering, int?>>
            {
                { EFilterType.MaterialState, o => o.MaterialStateGroupOrder?.Order ?? int.MaxValue },
                { EFilterType.ProcessSequence, o => o.ProcessSequenceTypeOrder?.Order ?? int.MaxValue },
                { EFilterType.FabricApplication, o => o.FabricApplicationOrder?.Order ?? int.MaxValue },
                { EFilterType.MaterialStateForm, o => o.MaterialStateFormOrder?.Order ?? int.MaxValue },
                { EFilterType.MaterialStateType, o => o.MaterialStateTypeOrder?.Order ?? int.MaxValue },
                { EFilterType.RawMaterialProcessType, o => o.RawMaterialProcessTypeOrder?.Order ?? int.MaxValue },
                { EFilterType.RawMaterialBlendRatio, o => o.RawMaterialTypeOrder?.Order ?? int.MaxValue },
                { EFilterType.BrirefenProduct, o => o.BrirefenProductOrder?.Order ?? int.MaxValue },
                { EFilterType.BrirefenProductCharacteristic, o => o.BrirefenProductCharacteristicOrder?.Order ?? int.MaxValue },
                { EFilterType.YarnApplication, o => o.YarnApplicationOrder?.Order ?? int.MaxValue },
                { EFilterType.DimensionDefinition, o => o.DimensionDefinitionOrder?.Order ?? int.MaxValue },
            };

            // Single-value descriptions use StatisticStringSelector. Blend data uses the
            // multi-selectors because a statistic can have several blend parts. The two numeric
            // criteria have no value list, so OrderValues returns an empty list that is never
            // consulted.
            this.statisticOrders = new List<StatisticOrder>
            {
                new StatisticOrder
                {
                    Order = c => c.AutolevelInfoOrder.Order,
                    OrderValues = c => c.GetAutolevelInfoOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.AutolevelInfo
                },
                new StatisticOrder
                {
                    Order = c => c.DimensionDefinitionOrder.Order,
                    OrderValues = c => c.GetDimensionDefinitionOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.DimensionDefinition
                },
                new StatisticOrder
                {
                    Order = c => c.FabricApplicationOrder.Order,
                    OrderValues = c => c.GetFabricApplicationOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.FabricApplication
                },
                new StatisticOrder
                {
                    Order = c => c.FinishingOrder.Order,
                    OrderValues = c => c.GetFinishingOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.Finishing
                },
                new StatisticOrder
                {
                    Order = c => c.MaterialProcessApplicationOrder.Order,
                    OrderValues = c => c.GetMaterialProcessApplicationOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.MaterialProcessApplication
                },
                new StatisticOrder
                {
                    Order = c => c.MaterialStateFormOrder.Order,
                    OrderValues = c => c.GetMaterialStateFormOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.MaterialStateForm
                },
                new StatisticOrder
                {
                    Order = c => c.MaterialStateTypeOrder.Order,
                    OrderValues = c => c.GetMaterialStateTypeOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.MaterialStateType
                },
                new StatisticOrder
                {
                    Order = c => c.BrirefenProductCharacteristicOrder.Order,
                    OrderValues = c => c.GetBrirefenProductCharacteristicOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.BrirefenProductCharacteristic
                },
                new StatisticOrder
                {
                    Order = c => c.BrirefenProductOrder.Order,
                    OrderValues = c => c.GetBrirefenProductOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.BrirefenProduct
                },
                new StatisticOrder
                {
                    Order = c => c.YarnApplicationOrder.Order,
                    OrderValues = c => c.GetYarnApplicationOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.YarnApplication
                },
                new StatisticOrder
                {
                    Order = c => c.DimensionDefinitionOrder.Order,
                    OrderValues = c => c.GetDimensionDefinitionOrder(),
                    StatisticStringSelector = c => c.StatisticsDescription.DimensionDefinition
                },
                new StatisticOrder
                {
                    Order = c => c.RawMaterialProcessTypeOrder.Order,
                    OrderValues = c => c.GetRawMaterialProcessTypeOrder(),
                    StatisticStringMultiSelector = c => c.StatisticsDescription.Blend.Parts.Select(p => p.Material.RawMaterialProcessType)
                },
                new StatisticOrder
                {
                    Order = c => c.RawMaterialTypeOrder.Order,
                    OrderValues = c => c.GetRawMaterialTypeOrder(),
                    StatisticStringMultiSelector = c => c.StatisticsDescription.Blend.Parts.Select(p => p.Material.YarnMaterial)
                },
                new StatisticOrder
                {
                    Order = c => c.BlendPartOrder.Order,
                    OrderValues = _ => new List<string>(),
                    StatisticDoubleMultiSelector = c => c.StatisticsDescription.Blend.Parts.Select(p => p.PartPercentMax)
                },
                new StatisticOrder
                {
                    Order = c => c.MaterialOrder.Order,
                    OrderValues = _ => new List<string>(),
                    StatisticDoubleMultiSelector = c => c.StatisticsDescription.Blend.Parts.Select(p => p.Material.FinenessMaxDtex)
                }
            };
        }

        /// <summary>
        /// Orders the given values by their position in the value list configured for filterType.
        /// </summary>
        public async Task<IList<string>> OrderFilterValuesAsync(EFilterType filterType, IEnumerable<string> values)
        {
            // The type is checked before the repository is queried, so an unsupported type fails
            // without loading the ordering model.
            if (this.mapping.ContainsKey(filterType))
            {
                var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
                var valueOrdering = this.mapping[filterType].Invoke(domainModelEnumOrdering);
                // Example: the list is ["A","B"] and the values are ["B","X","A"]. The keys are 1,
                // -1 and 0, so the result is X, A, B. The sort runs lazily and only happens at
                // ToList below.
                values = values.OrderBy(c => valueOrdering.IndexOf(c));
            }
            else
            {
                throw new ArgumentException($"The type '{filterType}' ordering is undefined.");
            }

            return values.ToList();
        }

        /// <summary>
        /// Returns only the filter types that have an entry in filterTypeMapping, sorted by
        /// ascending configured rank.
        /// </summary>
        public async Task<IList<EFilterType>> GetFilterTypeOrderAsync()
        {
            // Enum values with no entry in filterTypeMapping are skipped in the loop below and do
            // not appear in the result.
            var filterTypes = Enum.GetValues(typeof(EFilterType)).Cast<EFilterType>();
            var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            var filterTypeMappings = new Dictionary<EFilterType, int>();
            foreach (var filterType in filterTypes)
            {
                if (this.filterTypeMapping.ContainsKey(filterType))
                {
                    var filterTypeOrder = this.filterTypeMapping[filterType].Invoke(domainModelEnumOrdering) ?? 0;
                    filterTypeMappings.Add(filterType, filterTypeOrder);
                }
            }

            // Types with equal rank, such as several with int.MaxValue, keep the dictionary's
            // enumeration order because OrderBy is stable.
            var orderedFilterTypes = filterTypeMappings.OrderBy(c => c.Value).Select(c => c.Key);
            return orderedFilterTypes.ToList();
        }

        /// <summary>
        /// Orders the specifications by where the OriginalText of their yarn material sits in the
        /// raw material type list.
        /// </summary>
        public async Task<IList<RawMaterialFilterSpecification>> OrderRawMaterialFilterSpecificationAsync(IEnumerable<RawMaterialFilterSpecification> rawMaterialFilterSpecifications)
        {
            var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            var rawMaterialTypeOrder = domainModelEnumOrdering.GetRawMaterialTypeOrder();
            // This compares OriginalText. OrderMaterialBlendFilterItemsAsync below compares
            // YarnMaterial directly against the same list.
            var orderedRawMaterialSpecifications = rawMaterialFilterSpecifications.OrderBy(c => rawMaterialTypeOrder.IndexOf(c.YarnMaterial.OriginalText));
            return orderedRawMaterialSpecifications.ToList();
        }

        /// <summary>
        /// Orders blend filter items by where their yarn material sits in the raw material type
        /// list. Unlisted materials go first.
        /// </summary>
        public async Task<IList<MaterialBlendFilterItem>> OrderMaterialBlendFilterItemsAsync(IEnumerable<MaterialBlendFilterItem> materialBlendFilterItems)
        {
            var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            var rawMaterialTypeOrder = domainModelEnumOrdering.GetRawMaterialTypeOrder();
            var orderedMaterialBlendFilterItem = materialBlendFilterItems.OrderBy(c => rawMaterialTypeOrder.IndexOf(c.YarnMaterial));
            return orderedMaterialBlendFilterItem.ToList();
        }

        /// <summary>
        /// Orders the given items.
        /// </summary>
        /// <param name="units">The items to order.</param>
        /// <returns>The ordered items.</returns>
        public async Task<IList<string>> OrderUnitsAsync(IEnumerable<string> units)
        {
            var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            var unitOrder = domainModelEnumOrdering.GetUnitOrder();
            // Units that are not in the unit list get -1 and come first, in their input order.
            return units.OrderBy(c => unitOrder.IndexOf(c)).ToList();
        }

        /// <summary>
        /// Sorts blend parts by raw material type first, then by raw material process type.
        /// </summary>
        public async Task<IList<BlendPart>> OrderBlendPartsAsync(IEnumerable<BlendPart> blendParts)
        {
            var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            var rawMaterialTypeOrder = domainModelEnumOrdering.GetRawMaterialTypeOrder();
            var rawMaterialProcessTypeOrder = domainModelEnumOrdering.GetRawMaterialProcessTypeOrder();
            // Example: the type list is ["Cotton","Wool"] and the process list is
            // ["Combed","Carded"]. Wool/Combed, Cotton/Carded and Cotton/Combed then become
            // Cotton/Combed, Cotton/Carded, Wool/Combed.
            return blendParts.OrderBy(c => rawMaterialTypeOrder.IndexOf(c.Material.YarnMaterial)).ThenBy(c => rawMaterialProcessTypeOrder.IndexOf(c.Material.RawMaterialProcessType)).ToList();
        }

        /// <summary>
        /// Orders statistics with charts by the position of their description's product value in
        /// the product list.
        /// </summary>
        public async Task<IList<StatisticWithChart>> OrderStatisticByBrirefenProductAsync(IEnumerable<StatisticWithChart> statistics)
        {
            var domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            var brirefenProductOrder = domainModelEnumOrdering.GetBrirefenProductOrder();
            var orderedStatistics = statistics.OrderBy(c => brirefenProductOrder.IndexOf(c.Statistic.StatisticsDescription.BrirefenProduct));
            return orderedStatistics.ToList();
        }

        /// <summary>
        /// Same pattern as the product ordering above, keyed on the description's product
        /// characteristic.
        /// </summary>
        public async Task<IList<StatisticWithChart>> OrderStatisticsByCharacteristicAsync(IEnumerable<StatisticWithChart> statistics)
        {
            DomainModelEnumOrdering domainModelEnumOrdering = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            IList<string> brirefenProductCharacteristicOrder = domainModelEnumOrdering.GetBrirefenProductCharacteristicOrder();
            IEnumerable<StatisticWithChart> orderedStatistics = statistics.OrderBy(c => brirefenProductCharacteristicOrder.IndexOf(c.Statistic.StatisticsDescription.BrirefenProductCharacteristic));
            return orderedStatistics.ToList();
        }

        /// <summary>
        /// Builds one multi-key sort. The criterion with the lowest configured Order is the most
        /// significant key, and every later criterion only breaks ties left by the earlier ones.
        /// </summary>
        public async Task<IList<Statistic>> OrderStatisticsAsync(IEnumerable<Statistic> statistics)
        {
            var orderings = await this.enumOrderingRepository.GetDomainModelEnumOrderingAsync().ConfigureAwait(false);
            // A constant key turns the input into an IOrderedEnumerable, so every criterion can be
            // appended with ThenBy. Because the sort is stable, this key leaves the input order
            // unchanged.
            var orderedStatistics = statistics.OrderBy(_ => true);
            // Each criterion's Order function runs once here against the loaded model. The
            // criteria are then applied from lowest to highest rank.
            foreach (var order in this.statisticOrders.OrderBy(c => c.Order(orderings)))
            {
                // The value list is fetched once per criterion, not once per statistic. It is
                // declared inside the loop, so each ThenBy closure captures its own list when the
                // sort finally runs at ToList.
                var orderValues = order.OrderValues(orderings);
                // The selectors are tested in this order. A criterion with none of them set adds
                // no sort key.
                if (order.StatisticStringSelector != null)
                {
                    orderedStatistics = orderedStatistics.ThenBy(c =>
                    {
                        var value = order.StatisticStringSelector(c);
                        return orderValues.IndexOf(value);
                    });
                }
                else if (order.StatisticStringMultiSelector != null)
                {
                    // A statistic ranks by its best-placed blend part, meaning the smallest index.
                    // Example: part indexes 3 and 1 give 1. No parts gives -1, which is the same
                    // key an unlisted value gets.
                    orderedStatistics = orderedStatistics.ThenBy(c => order.StatisticStringMultiSelector(c).Select(v => orderValues.IndexOf(v)).DefaultIfEmpty(-1).Min());
                }
                else if (order.StatisticDoubleMultiSelector != null)
                {
                    // Numeric criteria sort from largest to smallest by the maximum over all
                    // parts. Max over double? ignores nulls and returns null when nothing remains,
                    // and a null key sorts last when descending.
                    orderedStatistics = orderedStatistics.ThenByDescending(c => order.StatisticDoubleMultiSelector(c).Max());
                }
            }

            // All key selectors run here, in one pass over the materialized sort.
            return orderedStatistics.ToList();
        }

        /// <summary>
        /// One statistic sort criterion. Order ranks the criterion against the others, OrderValues
        /// supplies the value list, and the first non-null selector chooses how each statistic is
        /// keyed.
        /// </summary>
        private class StatisticOrder
        {
            public Func<DomainModelEnumOrdering, int?> Order { get; set; }
            public Func<DomainModelEnumOrdering, IList<string>> OrderValues { get; set; }
            public Func<Statistic, string> StatisticStringSelector { get; set; }
            /// <summary>
            /// Used for blend data where a statistic has many values. The statistic is keyed by the
            /// smallest list index among them.
            /// </summary>
            public Func<Statistic, IEnumerable<string>> StatisticStringMultiSelector { get; set; }
            /// <summary>
            /// Used for numeric blend data. The statistic is keyed by the largest value, sorted
            /// descending.
            /// </summary>
            public Func<Statistic, IEnumerable<double?>> StatisticDoubleMultiSelector { get; set; }
        }
    }
}
