/*
 * Pairs one enumeration value with its sort position for JSON exchange. The value can be changed
 * after construction, while Order is set only by the constructor or by deserialization.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class DimensionDefinitionEnumOrder
    {
        public DimensionDefinitionEnumOrder()
        {
        }

        public DimensionDefinitionEnumOrder(string enumValue = default(string), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
