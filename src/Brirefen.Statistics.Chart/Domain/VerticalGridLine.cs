/*
 * Mutable vertical counterpart of HorizontalGridLine: a value, a tag and a major flag.
 */
namespace Brirefen.Statistics.Chart.Domain
{
    public class VerticalGridLine
    {
        public double Value { get; set; }

        public string Tag { get; set; }

        public bool IsMajor { get; set; }
    }
}
