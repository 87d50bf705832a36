/*
 * Describes one grid line on a discrete axis: a key, a tag, two grouping levels and a nullable
 * sort position, each mapped to the JSON key in its attribute.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class DiscreteGridline
    {
        public DiscreteGridline()
        {
        }

        public DiscreteGridline(string key = default(string), string tag = default(string), string groupLevel1 = default(string), string groupLevel2 = default(string), int? order = default(int?))
        {
            Key = key;
            Tag = tag;
            GroupLevel1 = groupLevel1;
            GroupLevel2 = groupLevel2;
            Order = order;
        }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }

        [JsonProperty(PropertyName = "groupLevel1")]
        public string GroupLevel1 { get; set; }

        [JsonProperty(PropertyName = "groupLevel2")]
        public string GroupLevel2 { get; set; }

        /// <summary>
        /// Nullable, so a line without an "order" key deserializes with null here; any sorting by
        /// this value has to place such lines somewhere.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }
    }
}
