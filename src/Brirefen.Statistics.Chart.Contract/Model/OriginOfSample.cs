/*
 * Percentage share of the samples that come from one region.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class OriginOfSample
    {
        public string Region { get; set; }

        public double SharePercent { get; set; }
    }
}
