/*
 * Synchronously maps a sequence of API statistics to a materialised list of StatisticWithChart
 * items.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Utils
{
    public interface IStatisticAndChartSeparator
    {
        IList<StatisticWithChart> SplitChartsFromStatistic(IEnumerable<Statistic> statistics);
    }
}
