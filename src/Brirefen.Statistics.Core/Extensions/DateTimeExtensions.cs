/*
 * Null-aware helpers for nullable DateTime values that treat null and default(DateTime) alike as
 * an unset value.
 */
using System;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Returns the DateTime without the time part (00:00:00).
        /// </summary>
        public static DateTime GetDateWithoutTime(this DateTime? dateTime)
        {
            // A null input yields default(DateTime) instead of throwing.
            return dateTime?.Date ?? default;
        }

        public static bool IsNotNullOrDefault(this DateTime? dateTime)
        {
            // A value holding default(DateTime) counts as unset, the same as null; IsNullOrDefault
            // is the exact negation.
            return dateTime.HasValue && dateTime != default(DateTime);
        }

        public static bool IsNullOrDefault(this DateTime? dateTime)
        {
            return !dateTime.IsNotNullOrDefault();
        }
    }
}
