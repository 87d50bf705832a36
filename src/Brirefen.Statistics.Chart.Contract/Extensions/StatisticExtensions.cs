/*
 * Classifies a statistic by which chart data it holds: a non-null MultiLineChart or
 * MultiPolylineChart, or a candlestick list with exactly one entry (single) or more than one
 * (multi). An empty list matches neither. The checks are independent, so several can be true at
 * once.
 */
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Contract.Extensions
{
    public static class StatisticExtensions
    {
        public static bool IsMultilineChart(this Statistic statistic)
        {
            return statistic.MultiLineChart != null;
        }

        public static bool IsCandlestickChart(this Statistic statistic)
        {
            return statistic.CandlestickCharts != null && statistic.CandlestickCharts.Count == 1;
        }

        public static bool IsMultiCandlestickChart(this Statistic statistic)
        {
            return statistic.CandlestickCharts != null && statistic.CandlestickCharts.Count > 1;
        }

        public static bool IsMultiPolylineChart(this Statistic statistic)
        {
            return statistic.MultiPolylineChart != null;
        }
    }
}
