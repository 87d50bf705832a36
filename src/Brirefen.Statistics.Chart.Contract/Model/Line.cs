/*
 * A straight segment between two horizontal and vertical value pairs, tagged with the percentile
 * it belongs to.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class Line
    {
        public double StartHorizontalValue { get; set; }

        public double StartVerticalValue { get; set; }

        public double EndHorizontalValue { get; set; }

        public double EndVerticalValue { get; set; }
        public int Percentile { get; set; }
    }
}
