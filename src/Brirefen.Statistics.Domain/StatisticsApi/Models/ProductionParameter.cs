using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class ProductionParameter
    {
        /// <summary>
        /// Initializes a new instance of the ProductionParameter class.
        /// </summary>
        public ProductionParameter() { }

        /// <summary>
        /// Initializes a new instance of the ProductionParameter class.
        /// </summary>
        public ProductionParameter(string productionCharacteristic = default(string), double? minValue = default(double?), double? maxValue = default(double?))
        {
            ProductionCharacteristic = productionCharacteristic;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        [JsonProperty(PropertyName = "productionCharacteristic")]
        public string ProductionCharacteristic { get; set; }

        /// <summary>
        /// Either bound may be null when absent from the JSON, and nothing here checks that
        /// MinValue stays at or below MaxValue.
        /// </summary>
        [JsonProperty(PropertyName = "minValue")]
        public double? MinValue { get; set; }

        [JsonProperty(PropertyName = "maxValue")]
        public double? MaxValue { get; set; }
    }
}
