/*
 * Pairs one autolevel-info value with its sort position. Both setters are private, so the pair is
 * fixed once the constructor, or Json.NET through the attribute, has set it.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class EnumOrderAutolevelInfo
    {
        public EnumOrderAutolevelInfo()
        {
        }

        public EnumOrderAutolevelInfo(string enumValue = default(string), int? order = default(int?))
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
