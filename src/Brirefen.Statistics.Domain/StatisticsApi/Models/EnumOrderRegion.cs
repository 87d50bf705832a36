/*
 * Pairs one string value with a nullable order, which Json.NET maps to "enumValue" and "order".
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderRegion
    {
        /// <summary>
        /// Json.NET uses this constructor to create the object before it fills the properties.
        /// </summary>
        public EnumOrderRegion()
        {
        }

        public EnumOrderRegion (string enumValue = default(string), int? order = default(int?))
        {            
            EnumValue = enumValue;
            Order = order;
        }
        
        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
