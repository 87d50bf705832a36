/*
 * Identification string and content description key for one statistic.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class StatisticHeader
    {
        public string Identification { get; set; }

        public string ContentDescriptionKey { get; set; }
    }
}
