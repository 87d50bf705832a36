using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class UnitEnumOrder
    {
        /// <summary>
        /// Initializes a new instance of the UnitEnumOrder class.
        /// </summary>
        public UnitEnumOrder() { }

        /// <summary>
        /// Initializes a new instance of the UnitEnumOrder class.
        /// </summary>
        public UnitEnumOrder(string enumValue = default(string), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; set; }

        /// <summary>
        /// Json.NET fills this private setter because of JsonProperty; without the attribute Order
        /// would stay null.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
