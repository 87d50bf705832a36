using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class OriginOfSample
    {
        /// <summary>
        /// Initializes a new instance of the OriginOfSample class.
        /// </summary>
        public OriginOfSample() { }

        /// <summary>
        /// Initializes a new instance of the OriginOfSample class.
        /// </summary>
        public OriginOfSample(string region = default(string), double? sharePercent = default(double?))
        {
            Region = region;
            SharePercent = sharePercent;
        }

        [JsonProperty(PropertyName = "region")]
        public string Region { get; set; }

        /// <summary>
        /// No range is enforced here: values outside 0 to 100, or shares not adding up to 100, pass
        /// through unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "sharePercent")]
        public double? SharePercent { get; set; }
    }
}
