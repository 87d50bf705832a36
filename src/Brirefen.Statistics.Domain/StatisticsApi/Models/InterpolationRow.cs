/*
 * Pairs a unit string with a nullable double value; both can be set and map to the JSON keys
 * "unit" and "value".
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class InterpolationRow
    {
        public InterpolationRow()
        {
        }

        /// <summary>
        /// Leaving out either argument stores null for that property.
        /// </summary>
        public InterpolationRow (string unit = default(string), double? value = default(double?))
        {            
            Unit = unit;
            Value = value;
        }
        
        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        [JsonProperty(PropertyName = "value")]
        public double? Value { get; set; }
    }
}
