/*
 * A named production characteristic with a minimum and a maximum value.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class ProductionParameter
    {
        public string ProductionCharacteristic { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }
    }
}
