/*
 * Describes a line chart as a list of Line series drawn against a horizontal and a vertical
 * ContinuousAxis, plus a label placement string; Statistic holds it under multiLineChart.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MultiLineChart
    {
        /// <summary>
        /// Initializes a new instance of the MultiLineChart class.
        /// </summary>
        public MultiLineChart() { }

        /// <summary>
        /// Initializes a new instance of the MultiLineChart class.
        /// </summary>
        public MultiLineChart(IList<Line> lines = default(IList<Line>), ContinuousAxis horizontalAxis = default(ContinuousAxis), ContinuousAxis verticalAxis = default(ContinuousAxis), string labelPlacement = default(string))
        {
            // Each argument defaults to null, and the lines list is kept by reference, so an
            // instance built without arguments has no lines list at all rather than an empty one.
            Lines = lines;
            HorizontalAxis = horizontalAxis;
            VerticalAxis = verticalAxis;
            LabelPlacement = labelPlacement;
        }

        [JsonProperty(PropertyName = "lines")]
        public IList<Line> Lines { get; set; }

        [JsonProperty(PropertyName = "horizontalAxis")]
        public ContinuousAxis HorizontalAxis { get; set; }

        [JsonProperty(PropertyName = "verticalAxis")]
        public ContinuousAxis VerticalAxis { get; set; }

        [JsonProperty(PropertyName = "labelPlacement")]
        public string LabelPlacement { get; set; }
    }
}
