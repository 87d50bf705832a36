using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Statistic calculated from an array of values of a BRIREFEN product
    /// characteristic.
    /// </summary>
    /// <remarks>
    /// Defined in:
    /// Candlestick.cs
    /// </remarks>
    public class Candlestick
    {
        /// <summary>
        /// Initializes a new instance of the Candlestick class.
        /// </summary>
        public Candlestick() { }

        /// <summary>
        /// Initializes a new instance of the Candlestick class.
        /// </summary>
        /// <param name="horizontalKey">Key to a discrate horizontal axis</param>
        /// <param name="brirefenProductCharacteristic">The name (key) of Usters
        /// product characteristic</param>
        /// <param name="percentileValues">The lower and upper values of this
        /// product characteristic considered in calculation, and the statistics
        /// calculated from the selected part or whole range</param>
        public Candlestick(string horizontalKey = default(string), string brirefenProductCharacteristic = default(string), IList<PercentileValue> percentileValues = default(IList<PercentileValue>))
        {
            // HorizontalKey refers to a key on a discrete horizontal axis. In CandlestickChart
            // that axis is the DiscreteValuesAxis in HorizontalAxis, so the key should name one of
            // its entries.
            HorizontalKey = horizontalKey;
            BrirefenProductCharacteristic = brirefenProductCharacteristic;
            // PercentileValues holds both the lower and upper bounds taken into the calculation
            // and the statistics computed from that range. The list is stored by reference and may
            // be null.
            PercentileValues = percentileValues;
        }

        /// <summary>
        /// Key to a discrate horizontal axis
        /// </summary>
        [JsonProperty(PropertyName = "horizontalKey")]
        public string HorizontalKey { get; set; }

        /// <summary>
        /// The name (key) of Usters product characteristic
        /// </summary>
        [JsonProperty(PropertyName = "brirefenProductCharacteristic")]
        public string BrirefenProductCharacteristic { get; set; }

        /// <summary>
        /// The lower and upper values of this product characteristic considered
        /// in calculation, and the statistics calculated from the selected part
        /// or whole range
        /// </summary>
        [JsonProperty(PropertyName = "percentileValues")]
        public IList<PercentileValue> PercentileValues { get; set; }

    }
}
