/*
 * Grid line at a numeric value, flagged major or not, with tag.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class GridLine
    {
        public bool IsMajor { get; set; }

        public string Tag { get; set; }

        public double Value { get; set; }
    }
}
