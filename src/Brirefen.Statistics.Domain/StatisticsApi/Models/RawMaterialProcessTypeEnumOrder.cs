using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class RawMaterialProcessTypeEnumOrder
    {
        /// <summary>
        /// Initializes a new instance of the RawMaterialProcessTypeEnumOrder
        /// class.
        /// </summary>
        public RawMaterialProcessTypeEnumOrder() { }

        /// <summary>
        /// Initializes a new instance of the RawMaterialProcessTypeEnumOrder
        /// class.
        /// </summary>
        public RawMaterialProcessTypeEnumOrder(string enumValue = default(string), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; set; }

        /// <summary>
        /// Json.NET populates this private setter only because of JsonProperty; without the
        /// attribute every deserialized Order would be null.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
