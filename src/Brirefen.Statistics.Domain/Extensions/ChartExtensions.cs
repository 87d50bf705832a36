/*
 * Read-only extension queries over the Chart model. They pick a chart's vertical unit, test which
 * chart kinds one chart or a set of charts holds, collect horizontal axis units, and find one
 * candlestick chart by unit and characteristic. Nothing is cached or changed.
 */
namespace Brirefen.Statistics.Domain.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Brirefen.Statistics.Domain.StatisticsApi.Models;

    public static class ChartExtensions
    {
        /// <summary>
        /// Checks chart kinds in a fixed order (multi-line, then multi-polyline, then candlestick)
        /// and returns the unit of the first kind present, or null when none is set.
        /// </summary>
        public static string GetVerticalUnit(this Chart chart)
        {
            if (chart.MultiLineChart != null)
            {
                return chart.MultiLineChart.VerticalAxis.AxisUnit;
            }

            if (chart.MultiPolylineChart != null)
            {
                return chart.MultiPolylineChart.VerticalAxis.AxisUnit;
            }

            if (chart.CandlestickCharts != null)
            {
                // Uses the candlestick chart with the lowest Order. An empty candlestick list
                // gives null here, while IsCandlestickChart treats that chart as not a candlestick
                // chart.
                return chart.CandlestickCharts.OrderBy(c => c.Order).Select(c => c.VerticalAxis.AxisUnit).FirstOrDefault();
            }

            return null;
        }

        public static bool IsMultilineChart(this Chart chart)
        {
            return chart.MultiLineChart != null;
        }

        public static bool IsCandlestickChart(this Chart chart)
        {
            return chart.CandlestickCharts != null && chart.CandlestickCharts.Any();
        }

        /// <summary>
        /// All returns true on an empty sequence, so both AreAll methods report true for no charts,
        /// while both Has methods report false.
        /// </summary>
        public static bool AreAllMulilineCharts(this IEnumerable<Chart> charts)
        {
            return charts.All(c => c.IsMultilineChart());
        }

        public static bool AreAllCandlestickCharts(this IEnumerable<Chart> charts)
        {
            return charts.All(c => c.IsCandlestickChart());
        }

        public static bool HasMultilineChart(this IEnumerable<Chart> charts)
        {
            return charts.Any(c => c.IsMultilineChart());
        }

        public static bool HasCandlestickChart(this IEnumerable<Chart> charts)
        {
            return charts.Any(c => c.IsCandlestickChart());
        }

        /// <summary>
        /// gets a list of horizontal units depending on the chart types
        /// </summary> 
        public static IList<string> GetHorizontalUnits(this Chart chart)
        {
            var horizontalUnits = new List<string>();

            // Only a multi-line chart adds units: its main axis unit first, then each auxiliary
            // axis unit. Any other chart gives an empty list.
            if (chart.MultiLineChart != null)
            {
                var axis = chart.MultiLineChart.HorizontalAxis;
                horizontalUnits.Add(axis.AxisUnit);
                horizontalUnits.AddRange(axis.AuxiliaryAxis.Select(c => c.AxisUnit));
            }

            return horizontalUnits;
        }

        /// <summary>
        /// gets a list of horizontal units depending on the chart types
        /// </summary>
        /// <returns></returns>
        public static IList<string> GetHorizontalUnits(this IEnumerable<Chart> charts)
        {
            var horizontalUnits = new List<string>();

            foreach (var chart in charts)
            {
                horizontalUnits.AddRange(chart.GetHorizontalUnits());
            }

            // Drops duplicates with default case-sensitive string equality: mm and s from one
            // chart plus mm and m from another give three units.
            return horizontalUnits.Distinct().ToList();
        }

        public static CandlestickChart GetCandlestickChartByCandlestickBrirefenProductCharacteristicAndUnit(this Chart chart, string brirefenProductCharacteristic, string verticalAxisUnit)
        {
            // Single throws unless exactly one candlestick chart has a vertical unit that is
            // ordinally equal and at least one candlestick with the given characteristic.
            return chart.CandlestickCharts.Single(
                c => string.Equals(c.VerticalAxis.AxisUnit, verticalAxisUnit, StringComparison.Ordinal) &&
                     c.Candlesticks.Any(
                         s => s.BrirefenProductCharacteristic.Equals(
                             brirefenProductCharacteristic,
                             StringComparison.Ordinal)));
        }
    }
}
