/*
 * Pairs a numeric axis value with a text tag.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class AxisTick
    {
        public string Tag { get; set; }

        public double Value { get; set; }
    }
}
