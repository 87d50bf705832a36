/*
 * Describes a chart made of Polyline series, each a percentile number with Node points pairing a
 * string horizontal key and a nullable vertical value, plotted on a DiscreteValuesAxis across and
 * a ContinuousAxis up.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MultiPolylineChart
    {
        /// <summary>
        /// Initializes a new instance of the MultiPolylineChart class.
        /// </summary>
        public MultiPolylineChart() { }

        /// <summary>
        /// Initializes a new instance of the MultiPolylineChart class.
        /// </summary>
        public MultiPolylineChart(IList<Polyline> polylines = default(IList<Polyline>), DiscreteValuesAxis horizontalAxis = default(DiscreteValuesAxis), ContinuousAxis verticalAxis = default(ContinuousAxis))
        {
            Polylines = polylines;
            HorizontalAxis = horizontalAxis;
            VerticalAxis = verticalAxis;
        }

        [JsonProperty(PropertyName = "polylines")]
        public IList<Polyline> Polylines { get; set; }

        /// <summary>
        /// Unlike MultiLineChart, whose two axes are both ContinuousAxis, only the vertical axis
        /// here is continuous.
        /// </summary>
        [JsonProperty(PropertyName = "horizontalAxis")]
        public DiscreteValuesAxis HorizontalAxis { get; set; }

        [JsonProperty(PropertyName = "verticalAxis")]
        public ContinuousAxis VerticalAxis { get; set; }
    }
}
