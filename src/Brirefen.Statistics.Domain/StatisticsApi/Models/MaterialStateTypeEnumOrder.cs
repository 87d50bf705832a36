using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialStateTypeEnumOrder
    {
        /// <summary>
        /// Initializes a new instance of the MaterialStateTypeEnumOrder class.
        /// </summary>
        public MaterialStateTypeEnumOrder() { }

        /// <summary>
        /// Initializes a new instance of the MaterialStateTypeEnumOrder class.
        /// </summary>
        public MaterialStateTypeEnumOrder(string enumValue = default(string), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; set; }

        /// <summary>
        /// Json.NET fills this private setter because the property carries JsonProperty; without
        /// the attribute Order would always come back null.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
