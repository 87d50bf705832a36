/*
 * Formats a double using the current culture and an optional format string, then appends the unit
 * directly with no separating space.
 */
using System.Globalization;

namespace Brirefen.Statistics.Chart.Helper
{
    public static class NumberFormatHelper
    {
        public static string FormatNumber(this double value, string unit = null, string numberFormat = null)
        {
            return value.ToString(numberFormat, CultureInfo.CurrentCulture) + unit;
        }
    }
}
