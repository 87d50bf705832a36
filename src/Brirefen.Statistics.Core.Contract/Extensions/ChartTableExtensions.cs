/*
 * Wraps strings and doubles as table cells, and checks whether every row of a table starts with a
 * number cell.
 */
using System.Linq;
using Brirefen.Statistics.Core.Contract.Chart;

namespace Brirefen.Statistics.Core.Contract.Extensions
{
    public static class ChartTableExtensions
    {
        public static ChartTableValueBase ToStringChartTableValue(this string value, ECellAlignment alignment)
        {
            return new ChartTableStringValue(value, alignment);
        }

        /// <summary>A number cell, shown in the number format of the current culture.</summary>
        public static ChartTableValueBase ToDoubleChartTableValue(this double value, string numberFormat, ECellAlignment alignment)
        {
            return new ChartTableDoubleValue(value, numberFormat, alignment);
        }

        public static bool FirstColumnContainsOnlyNumbers(this ChartTable chartTable)
        {
            // Values are sorted by key, so FirstOrDefault is the lowest-indexed column. An empty
            // row gives null and makes the result false, while a table with no rows gives true.
            return chartTable.Rows.All(row => row.Columns.Values.FirstOrDefault() is ChartTableDoubleValue);
        }
    }
}
