/*
 * Pairs one enum value of a characteristic group with its sort position, mapped to the JSON names
 * enumValue and order.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Brirefen.Statistics.Domain.Util;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class BrirefenProductCharacteristicGroupEnumOrder
    {
        public BrirefenProductCharacteristicGroupEnumOrder()
        {
        }

        public BrirefenProductCharacteristicGroupEnumOrder(string enumValue = default(string), int? order = default(int?))
        {
            EnumValue = enumValue;
            Order = order;
        }

        [JsonProperty(PropertyName = "enumValue")]
        public string EnumValue { get; set; }

        /// <summary>
        /// Only the constructor sets this in code; Json.NET can still fill it when reading, because
        /// it writes non-public setters on JsonProperty members.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
