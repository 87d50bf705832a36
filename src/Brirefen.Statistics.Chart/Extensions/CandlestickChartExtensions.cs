/*
 * Computes the fraction of the horizontal axis that one unit takes, where each gridline and each
 * distinct first-level group counts as one unit.
 */
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class CandlestickChartExtensions
    {
        public static double GetSpaceBetweenHorizontalAxisInPercent(this CandlestickChart candlestickChart)
        {
            int spaces = candlestickChart.HorizontalAxis.Gridlines.Select((n) => n.GroupLevel1).Distinct().Count();
            int lines = candlestickChart.HorizontalAxis.Gridlines.Count;
            var units = spaces + lines;
            // Example: 6 gridlines in 2 groups give 1/8; with no gridlines units is 0 and the
            // result is positive infinity.
            return 1.0 / units;
        }
    }
}
