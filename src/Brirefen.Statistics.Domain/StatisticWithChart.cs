/*
 * Pairs one statistic with its chart data in a single object.
 */
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Domain
{
    public class StatisticWithChart
    {
        public Statistic    Statistic   { get; set; }
        public Chart        Chart       { get; set; }
    }
}
