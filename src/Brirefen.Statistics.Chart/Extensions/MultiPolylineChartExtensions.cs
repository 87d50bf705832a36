/*
 * Assigns each horizontal-axis gridline key an evenly spaced fraction of the axis width, and finds
 * a gridline by its key.
 */
using System.Collections.Generic;
using System.Linq;

using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class MultiPolylineChartExtensions
    {
        public static IDictionary<string, double> GetAxisXPositions(this MultiPolylineChart chart)
        {
            var axisXPositions = new Dictionary<string, double>();
            // n gridlines split the axis into n+1 gaps, so positions avoid 0 and 1; e.g. 3
            // gridlines in Order give 0.25, 0.5 and 0.75. A duplicate key makes Dictionary.Add
            // throw.
            var allElementCount = chart.HorizontalAxis.Gridlines.Count + 1;
            var gridlineIndex = 1;
            foreach (var gridline in chart.HorizontalAxis.Gridlines.OrderBy(n=>n.Order))
            {
                axisXPositions.Add(gridline.Key, gridlineIndex / (double)allElementCount);
                gridlineIndex++;
            }

            return axisXPositions;
        }

        public static DiscreteGridline GetGridLineFromAxisXPositionsBasedOnKey(this MultiPolylineChart chart, string key)
        {
            // Returns null when no gridline has the key.
            return chart.HorizontalAxis.Gridlines.FirstOrDefault(x => x.Key == key);
        }
    }
}
