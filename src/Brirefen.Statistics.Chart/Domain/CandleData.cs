/*
 * Immutable holder for one candle's five percentile values (5, 25, 50, 75, 95) as integers. It
 * also carries the text labels for the two outer percentiles and flags that choose whether the 5%
 * and 95% end markers are shown. ToString reports the values and flags but leaves out both labels.
 */
namespace Brirefen.Statistics.Chart.Domain
{
    public class CandleData
    {
        /// <summary>
        /// Arguments are stored exactly as given with no ordering or range check, so nothing here
        /// enforces Data5Percent &lt;= Data25Percent &lt;= Data50Percent &lt;= Data75Percent &lt;=
        /// Data95Percent.
        /// </summary>
        public CandleData(
            int data5Percent,
            int data25Percent,
            int data50Percent,
            int data75Percent,
            int data95Percent,
            string percentile5Label,
            string percentile95Label,
            bool show5PercentMarker,
            bool show95PercentMarker)
        {
            this.Data5Percent = data5Percent;
            this.Data25Percent = data25Percent;
            this.Data50Percent = data50Percent;
            this.Data75Percent = data75Percent;
            this.Data95Percent = data95Percent;
            this.Percentile5Label = percentile5Label;
            this.Percentile95Label = percentile95Label;
            this.Show5PercentMarker = show5PercentMarker;
            this.Show95PercentMarker = show95PercentMarker;
        }

        public int Data5Percent { get; }

        public int Data25Percent { get; }

        public int Data50Percent { get; }

        public int Data75Percent { get; }

        public int Data95Percent { get; }

        public string Percentile5Label { get; }

        public string Percentile95Label { get; }

        public bool Show5PercentMarker { get; }

        public bool Show95PercentMarker { get; }

        public override string ToString()
        {
            return $"5%={this.Data5Percent}, 25%={this.Data25Percent}, 50%={this.Data50Percent}, 75%={this.Data75Percent}, 95%={this.Data95Percent}, show5PercentMarker={this.Show5PercentMarker}, show95PercentMarker={this.Show95PercentMarker}";
        }
    }
}
