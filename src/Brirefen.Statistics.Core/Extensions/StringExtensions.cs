/*
 * Encodes and decodes UTF-8 text as URL-safe Base64, reshapes numeric format patterns and builds
 * icon keys from product names.
 */
using System;
using System.Text;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class StringExtensions
    {
        public static string Base64Decode(this string s)
        {
            // Undoes Base64Encode by mapping '-' and '_' back and padding to a multiple of four:
            // length 6 gets two '=' and length 8 gets none. Input that is still invalid makes
            // FromBase64String throw FormatException.
            s = s.Replace('-', '+').Replace('_', '/');
            s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=');
            var bytes = Convert.FromBase64String(s);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        public static string Base64Encode(this string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static string FixNumberFormat(this string numberFormat)
        {
            if (numberFormat == null)
            {
                return null;
            }

            string integerPart;
            string decimalPart;
            var parts = numberFormat.Split('.');

            if (parts.Length != 1 && parts.Length != 2)
            {
                throw new ArgumentException("Invalid number format '" + numberFormat + "'.");
            }

            if (parts.Length == 1)
            {
                integerPart = numberFormat;
                decimalPart = string.Empty;
            }
            else
            {
                integerPart = parts[0];
                decimalPart = "." + parts[1];
            }

            // The last integer character becomes '0' and every '#' after the point becomes '0'. So
            // "#,##0.0#" gives "#,##0.00" and "#.##" gives "0.00", while an empty string stays
            // empty.
            if (integerPart.Length > 0)
            {
                integerPart = integerPart.Substring(0, integerPart.Length - 1) + "0";
            }

            decimalPart = decimalPart.Replace('#', '0');
            return integerPart + decimalPart;
        }

        public static int GetNumberOfDecimals(this string numberFormat)
        {
            // Counts the characters after the first point, so "0.00" gives 2; a null format
            // throws.
            var parts = numberFormat.Split('.');
            if (parts.Length == 1)
            {
                return 0;
            }

            return parts[1].Length;
        }

        public static string ToUserProductIconKey(this string brirefenProduct)
        {
            return "BrirefenProduct-" + brirefenProduct + "-01";
        }
    }
}
