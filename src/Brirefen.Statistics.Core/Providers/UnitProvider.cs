/*
 * Keeps per-material-state-group lists of axis units in a unit repository used as a cache. On the
 * first request for a group, it fills the group from the horizontal units of the charts behind
 * that group's statistics. Each read checks the repository, fills the group if it is absent, then
 * returns the stored units ordered by the ordering service and converted with
 * AxisConverterUtility. RebuildCache clears and refills the four fixed groups one after another.
 */
namespace Brirefen.Statistics.Core.Providers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Contract.Providers;
    using DataAccess.Contract;
    using Helpers;
    using Services;
    using Utils;
    using Brirefen.Statistics.Domain.Extensions;
    using Brirefen.Statistics.Units;

    public class UnitProvider : IUnitProvider
    {
        /// <summary>
        /// Only these groups are refreshed by RebuildCache; other group names passed to
        /// GetUnitsByMaterialStateGroupAsync are still cached on demand but never rebuilt.
        /// </summary>
        private static readonly string[] MaterialStateGroups = { "Fiber", "Sliver", "Roving", "Yarn" };

        private readonly IStatisticsRepository statisticsRepository;
        private readonly IChartRepository chartRepository;
        private readonly IOrderingService orderingService;
        private readonly IUnitRepository unitRepository;

        public UnitProvider(IStatisticsRepository statisticsRepository, IChartRepository chartRepository, IOrderingService orderingService, IUnitRepository unitRepository)
        {
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(chartRepository, nameof(chartRepository));
            Guard.ArgumentNotNull(orderingService, nameof(orderingService));
            Guard.ArgumentNotNull(unitRepository, nameof(unitRepository));

            this.statisticsRepository = statisticsRepository;
            this.chartRepository = chartRepository;
            this.orderingService = orderingService;
            this.unitRepository = unitRepository;
        }

        public async Task RebuildCache()
        {
            // Clear the units first and rebuild
            foreach (var materialStateGroup in MaterialStateGroups)
            {
                // Removal has to come first, because the following read queries statistics only
                // when the repository holds no units for the group.
                await this.unitRepository.RemoveUnitsForMaterialStateGroup(materialStateGroup).ConfigureAwait(false);
                await this.GetUnitsByMaterialStateGroupAsync(materialStateGroup).ConfigureAwait(false);
            }
        }

        public async Task<IList<Unit>> GetUnitsByMaterialStateGroupAsync(string materialStateGroup)
        {
            if (!await this.IsCached(materialStateGroup).ConfigureAwait(false))
            {
                await this.FindAndCacheUnitsByMaterialStateGroup(materialStateGroup).ConfigureAwait(false);
            }

            var units = await this.unitRepository.GetUnitsForMaterialStateGroup(materialStateGroup).ConfigureAwait(false);

            // Ordering and conversion run on every read rather than when units are stored.
            return (await this.orderingService.OrderUnitsAsync(units).ConfigureAwait(false)).Select(AxisConverterUtility.ConvertAxisUnit).ToList();
        }

        private async Task<bool> IsCached(string materialStateGroup)
        {
            return await this.unitRepository.ContainsUnitsForMaterialStateGroupAsync(materialStateGroup).ConfigureAwait(false);
        }

        private async Task FindAndCacheUnitsByMaterialStateGroup(string materialStateGroup)
        {
            var statisticList = await this.statisticsRepository.GetStatisticsByMaterialStateGroupAsync(materialStateGroup).ConfigureAwait(false);

            var charts = new List<Brirefen.Statistics.Domain.Chart>();

            foreach (var statistic in statisticList)
            {
                // One repository call per statistic, awaited in sequence, so charts keep the
                // statistics' order.
                var chart = await this.chartRepository.GetChartByStatisticIdentifierAsync(statistic.StatisticHeader.Identification).ConfigureAwait(false);
                charts.Add(chart);
            }

            // Horizontal units from all charts are merged and duplicates dropped; for example,
            // charts with units [a, b] and [b, c] store [a, b, c], and an empty statistic list
            // stores an empty list.
            var units = charts.SelectMany(c => c.GetHorizontalUnits()).Distinct().ToList();

            await this.unitRepository.AddUnitsForMaterialStateGroup(materialStateGroup, units).ConfigureAwait(false);
        }
    }
}
