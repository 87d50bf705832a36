using System.Globalization;

namespace Brirefen.Statistics.Chart.Helper
{
    public static class NumberFormatHelper
    {
        public static string FormatNumber(double value, string unit, string numberFormat)
        {
            return value.ToString(numberFormat, CultureInfo.CurrentCulture) + unit;
        }
    }
}
