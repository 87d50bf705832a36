/*
 * Builds icon and label strings: each icon variant adds a fixed suffix to the icon key and leaves
 * a null or empty key unchanged, and a unit label is the unit in square brackets.
 */
namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class StringExtensions
    {
        public static string ToEnabledIcon(this string iconKey)
        {
            if (string.IsNullOrEmpty(iconKey))
            {
                return iconKey;
            }

            return iconKey + "-01";
        }

        public static string ToDisabledIcon(this string iconKey)
        {
            if (string.IsNullOrEmpty(iconKey))
            {
                return iconKey;
            }

            return iconKey + "-02";
        }

        public static string ToActiveIcon(this string iconKey)
        {
            if (string.IsNullOrEmpty(iconKey))
            {
                return iconKey;
            }

            return iconKey + "-03";
        }

        public static string ToUnitLabel(this string unit)
        {
            // For example "kg" becomes "[kg]", and a null unit gives "[]".
            return $"[{unit}]";
        }
    }
}
