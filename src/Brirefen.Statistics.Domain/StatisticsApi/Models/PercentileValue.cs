using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class PercentileValue
    {
        /// <summary>
        /// Initializes a new instance of the PercentileValue class.
        /// </summary>
        public PercentileValue() { }

        /// <summary>
        /// Initializes a new instance of the PercentileValue class.
        /// </summary>
        public PercentileValue(int? percentile = default(int?), double? value = default(double?))
        {
            Percentile = percentile;
            Value = value;
        }

        /// <summary>
        /// Percentile is an int, so only whole percentiles fit; a value held elsewhere as a
        /// fraction cannot be stored here.
        /// </summary>
        [JsonProperty(PropertyName = "percentile")]
        public int? Percentile { get; set; }

        [JsonProperty(PropertyName = "value")]
        public double? Value { get; set; }
    }
}
