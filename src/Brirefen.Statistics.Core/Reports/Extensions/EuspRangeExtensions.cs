/*
 * Turns a range into the comparison sign shown before a value: less-than for LowVery, greater-than
 * for Very, and null for every other value.
 */
using Brirefen.Statistics.Core.Contract.InteractiveTable;

namespace Brirefen.Statistics.Core.Reports.Extensions
{
    public static class EuspRangeExtensions
    {
        public static string ToSign(this EuspRange uspRange)
        {
            switch (uspRange)
            {
                case EuspRange.LowVery:
                    return "<";
                case EuspRange.Very:
                    return ">";
            }

            return null;
        }
    }
}
