/*
 * Pairs a product and one of its characteristics with a unit and a number format, all as plain
 * strings read from or written to JSON under the attribute keys. The optional-argument constructor
 * copies each value unchanged, so an omitted one stays null.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class CharacteristicUnitFormat
    {
        public CharacteristicUnitFormat()
        {
        }

        public CharacteristicUnitFormat(string brirefenProduct = default(string), string brirefenProductCharacteristic = default(string), string unit = default(string), string numberFormat = default(string))
        {
            BrirefenProduct = brirefenProduct;
            BrirefenProductCharacteristic = brirefenProductCharacteristic;
            Unit = unit;
            NumberFormat = numberFormat;
        }

        [JsonProperty(PropertyName = "brirefenProduct")]
        public string BrirefenProduct { get; set; }

        [JsonProperty(PropertyName = "brirefenProductCharacteristic")]
        public string BrirefenProductCharacteristic { get; set; }

        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Kept as an opaque string; nothing here parses or applies it.
        /// </summary>
        [JsonProperty(PropertyName = "numberFormat")]
        public string NumberFormat { get; set; }
    }
}
