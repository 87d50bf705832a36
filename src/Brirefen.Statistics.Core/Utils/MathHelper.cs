/*
 * Rounds a nullable double to the given decimals and passes null through. Midpoints go to the even
 * digit, so 2.5 rounds to 2.
 */
using System;

namespace Brirefen.Statistics.Core.Utils
{
    public static class MathHelper
    {
        public static double? Round(double? value, int decimals)
        {
            return value.HasValue ? Math.Round(value.Value, decimals) : (double?)null;
        }
    }
}
