/*
 * Holds one grid line: a nullable major flag, a string tag and a nullable double value, serialized
 * under camel-case keys.
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class GridLine
    {
        public GridLine()
        {
        }

        public GridLine (bool? isMajor = default(bool?), string tag = default(string), double? value = default(double?))
        {            
            IsMajor = isMajor;
            Tag = tag;
            Value = value;
        }
        
        /// <summary>
        /// Because IsMajor is a bool?, a missing flag stays null and is not treated as false.
        /// </summary>
        [JsonProperty(PropertyName = "isMajor")]
        public bool? IsMajor { get; set; }

        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }

        [JsonProperty(PropertyName = "value")]
        public double? Value { get; set; }
    }
}
