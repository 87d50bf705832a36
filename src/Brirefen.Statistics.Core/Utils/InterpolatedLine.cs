namespace Brirefen.Statistics.Core.Utils
{
    /// <summary>
    /// A percentile line interpolated between two lines of a multiline chart.
    /// </summary>
    public class InterpolatedLine
    {
        /// <summary>
        /// The line runs from the start point to the end point, in the values of the chart's axes.
        /// </summary>
        public double StartHorizontalValue { get; set; }

        public double StartVerticalValue { get; set; }

        public double EndHorizontalValue { get; set; }

        public double EndVerticalValue { get; set; }
    }
}
