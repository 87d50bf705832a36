/*
 * Argument checks: null throws ArgumentNullException, and for strings an empty value throws
 * ArgumentException; a whitespace-only string passes, since only Length is tested.
 */
using System;

namespace Brirefen.Statistics.Helpers
{
    public static class Guard
    {
        public static void ArgumentNotNull(object value, string argumentName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ArgumentNotNullOrEmpty(string value, string argumentName)
        {
            ArgumentNotNull(value, argumentName);
            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", argumentName);
            }
        }
    }
}
