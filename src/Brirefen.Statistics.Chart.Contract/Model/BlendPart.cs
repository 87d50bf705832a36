/*
 * One material in a blend, with its minimum and maximum percentage share.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class BlendPart
    {
        public Material Material { get; set; }

        public double PartPercentMin { get; set; }

        public double PartPercentMax { get; set; }
    }
}
