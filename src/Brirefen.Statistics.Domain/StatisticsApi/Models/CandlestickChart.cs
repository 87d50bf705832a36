using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Candlestick visualization elements and its axis keys.
    /// </summary>
    /// <remarks>
    /// Defined in:
    /// CandlestickChart.cs
    /// </remarks>
    public class CandlestickChart
    {
        /// <summary>
        /// Initializes a new instance of the CandlestickChart class.
        /// </summary>
        public CandlestickChart() { }

        /// <summary>
        /// Initializes a new instance of the CandlestickChart class.
        /// </summary>
        /// <param name="order">Position over preceding elements in the
        /// visualization</param>
        /// <param name="displayPercentileLabel">wether the Lower and upper
        /// percentiles shoud have the value added as a label next to the
        /// candle</param>
        /// <param name="candlesticks">The candlesticks in the candlestick
        /// diagram</param>
        /// <param name="horizontalAxis">Horizontal axis in chart visualization
        /// of variation diagram</param>
        /// <param name="verticalAxis">Vertical axis in chart visualization of
        /// variation diagram</param>
        public CandlestickChart(int? order = default(int?), bool? displayPercentileLabel = default(bool?), IList<Candlestick> candlesticks = default(IList<Candlestick>), DiscreteValuesAxis horizontalAxis = default(DiscreteValuesAxis), ContinuousAxis verticalAxis = default(ContinuousAxis))
        {
            // Order places this chart relative to preceding elements in the same visualization.
            // Null leaves the position unspecified.
            Order = order;
            // DisplayPercentileLabel is a nullable bool. Only true explicitly asks for lower and
            // upper percentile labels beside each candle; null is neither true nor false.
            DisplayPercentileLabel = displayPercentileLabel;
            Candlesticks = candlesticks;
            // The horizontal axis is a DiscreteValuesAxis, which each Candlestick's HorizontalKey
            // refers to. The vertical axis set below is a ContinuousAxis instead.
            HorizontalAxis = horizontalAxis;
            VerticalAxis = verticalAxis;
        }

        /// <summary>
        /// Position over preceding elements in the visualization
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// wether the Lower and upper percentiles shoud have the value added as
        /// a label next to the candle
        /// </summary>
        [JsonProperty(PropertyName = "displayPercentileLabel")]
        public bool? DisplayPercentileLabel { get; set; }

        /// <summary>
        /// The candlesticks in the candlestick diagram
        /// </summary>
        [JsonProperty(PropertyName = "candlesticks")]
        public IList<Candlestick> Candlesticks { get; set; }

        /// <summary>
        /// Horizontal axis in chart visualization of variation diagram
        /// </summary>
        [JsonProperty(PropertyName = "horizontalAxis")]
        public DiscreteValuesAxis HorizontalAxis { get; set; }

        /// <summary>
        /// Vertical axis in chart visualization of variation diagram
        /// </summary>
        [JsonProperty(PropertyName = "verticalAxis")]
        public ContinuousAxis VerticalAxis { get; set; }

    }
}
