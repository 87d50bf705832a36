using System;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class StatisticHeader
    {
        /// <summary>
        /// Initializes a new instance of the StatisticHeader class.
        /// </summary>
        public StatisticHeader() { }

        /// <summary>
        /// Initializes a new instance of the StatisticHeader class.
        /// </summary>
        public StatisticHeader(string identification = default(string), string contentDescriptionKey = default(string), DateTime? lastUpdateUtc = default(DateTime?))
        {
            Identification = identification;
            ContentDescriptionKey = contentDescriptionKey;
            LastUpdateUtc = lastUpdateUtc;
        }

        [JsonProperty(PropertyName = "identification")]
        public string Identification { get; set; }

        [JsonProperty(PropertyName = "contentDescriptionKey")]
        public string ContentDescriptionKey { get; set; }

        /// <summary>
        /// Nothing here enforces UTC despite the name; the DateTimeKind of the value depends on the
        /// JSON text and the serializer settings.
        /// </summary>
        [JsonProperty(PropertyName = "lastUpdateUtc")]
        public DateTime? LastUpdateUtc { get; set; }
    }
}
