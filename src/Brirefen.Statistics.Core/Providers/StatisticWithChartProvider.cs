/*
 * Pairs statistics from the statistics repository with their charts from the chart repository. It
 * works either for one identifier or for every statistic matching a set of filters. Each chart is
 * looked up by the statistic's identifier, and the pair is returned as a StatisticWithChart.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;
using Statistic = Brirefen.Statistics.Domain.StatisticsApi.Models.Statistic;

namespace Brirefen.Statistics.Core.Providers
{
    public class StatisticWithChartProvider : IStatisticWithChartProvider
    {
        private readonly IStatisticsRepository statisticsRepository;
        private readonly IChartRepository chartRepository;

        public StatisticWithChartProvider(
            IStatisticsRepository statisticsRepository,
            IChartRepository chartRepository)
        {
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(chartRepository, nameof(chartRepository));

            this.statisticsRepository = statisticsRepository;
            this.chartRepository = chartRepository;
        }

        /// <inheritdoc />
        public async Task<StatisticWithChart> GetStatisticWithChartAsync(string identifier)
        {
            // A null or empty identifier is rejected before either repository is queried.
            Guard.ArgumentNotNullOrEmpty(identifier, nameof(identifier));

            var statistic = await statisticsRepository.GetStatisticByIdentifierAsync(identifier).ConfigureAwait(false);
            // The chart query runs only after the statistic query has finished, and both use the
            // same identifier.
            var chart = await chartRepository.GetChartByStatisticIdentifierAsync(identifier).ConfigureAwait(false);

            return new StatisticWithChart { Statistic = statistic, Chart = chart };
        }

        /// <inheritdoc />
        public async Task<IList<StatisticWithChart>> GetStatisticsWithChartByFilterAsync(IEnumerable<Filter> filters)
        {
            Guard.ArgumentNotNull(filters, nameof(filters));

            var statisticsWithCharts = new List<StatisticWithChart>();

            // Each matching statistic then costs one more chart request, so N statistics mean N +
            // 1 repository calls.
            var statistics = await statisticsRepository.GetStatisticsByFilterAsync(filters).ConfigureAwait(false);
            foreach (var statistic in statistics)
            {
                // Charts are fetched one at a time in statistic order, so the result keeps the
                // repository's ordering.
                var chart = await chartRepository.GetChartByStatisticIdentifierAsync(statistic.StatisticHeader.Identification).ConfigureAwait(false);

                var statisticWithChart = new StatisticWithChart { Statistic = statistic, Chart = chart };
                statisticsWithCharts.Add(statisticWithChart);
            }

            // When no statistic matches the filters, an empty list is returned.
            return statisticsWithCharts;
        }
    }
}
