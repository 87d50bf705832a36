/*
 * Describes a line segment by start and end coordinates on a horizontal and a vertical axis, plus
 * a nullable integer percentile, all exchanged as JSON through Json.NET.
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class Line
    {
        public Line()
        {
        }

        /// <summary>
        /// Every argument defaults to null, so a segment built with only some coordinates keeps the
        /// rest null, and nothing checks how start relates to end.
        /// </summary>
        public Line (double? startHorizontalValue = default(double?), double? startVerticalValue = default(double?), double? endHorizontalValue = default(double?), double? endVerticalValue = default(double?), int? percentile = default(int?))
        {            
            StartHorizontalValue = startHorizontalValue;
            StartVerticalValue = startVerticalValue;
            EndHorizontalValue = endHorizontalValue;
            EndVerticalValue = endVerticalValue;
            Percentile = percentile;
        }
        
        [JsonProperty(PropertyName = "startHorizontalValue")]
        public double? StartHorizontalValue { get; set; }

        [JsonProperty(PropertyName = "startVerticalValue")]
        public double? StartVerticalValue { get; set; }

        [JsonProperty(PropertyName = "endHorizontalValue")]
        public double? EndHorizontalValue { get; set; }

        [JsonProperty(PropertyName = "endVerticalValue")]
        public double? EndVerticalValue { get; set; }

        /// <summary>
        /// Every setter here is public, unlike on the enum-order models, so a segment can be
        /// changed after construction.
        /// </summary>
        [JsonProperty(PropertyName = "percentile")]
        public int? Percentile { get; set; }
    }
}
