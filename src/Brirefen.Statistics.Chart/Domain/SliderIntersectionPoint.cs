/*
 * Mutable ISliderIntersectionPoint implementation: a position, its label, a percentile name and
 * value, and long-label/long-value flags. The debugger shows it as Text [XxY].
 */
using System.Diagnostics;
using Brirefen.Statistics.Chart.Contract.Charts;

namespace Brirefen.Statistics.Chart.Domain
{
    [DebuggerDisplay("{this.Text} [{this.X}x{this.Y}]")]
    public class SliderIntersectionPoint : ISliderIntersectionPoint
    {
        public int X { get; set; }

        public int Y { get; set; }

        public string Text { get; set; }

        public string Percentile { get; set; }

        public string PercentileValue { get; set; }

        public bool IsLongLabel { get; set; }

        public bool IsLongValue { get; set; }
    }
}
