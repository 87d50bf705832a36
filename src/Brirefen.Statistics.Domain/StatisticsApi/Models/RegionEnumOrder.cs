using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class RegionEnumOrder
    {
        /// <summary>
        /// Initializes a new instance of the RegionEnumOrder class.
        /// </summary>
        public RegionEnumOrder() { }

        /// <summary>
        /// Initializes a new instance of the RegionEnumOrder class.
        /// </summary>
        public RegionEnumOrder(string enumValue = default(string), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; set; }

        /// <summary>
        /// Json.NET sets this private setter because of JsonProperty; without that attribute Order
        /// stays null.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
