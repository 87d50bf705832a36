/*
 * Pairs one BlendPart value with its sort position. Unlike the string-based order entries,
 * EnumValue is typed as BlendPart, and both members are set only by the constructor or by
 * deserialization.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class EnumOrderBlendPart
    {
        public EnumOrderBlendPart()
        {
        }

        public EnumOrderBlendPart(BlendPart enumValue = default(BlendPart), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public BlendPart EnumValue { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
