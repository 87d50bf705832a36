/*
 * Immutable holder of a unit name with start and end values; the constructor takes them as given,
 * without ordering or checking them.
 */
namespace Brirefen.Statistics.Core.Domain
{
    public class Range
    {
        public Range(string unit, double start, double end)
        {
            Unit = unit;
            Start = start;
            End = end;
        }

        public string Unit { get; }

        public double Start { get; }

        public double End { get; }
    }
}
