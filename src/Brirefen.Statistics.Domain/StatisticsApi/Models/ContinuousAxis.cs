/*
 * Describes a numeric chart axis for JSON exchange: its identity, type, unit and start and end
 * values, plus lists of grid lines, auxiliary axes and interpolation rows. Json.NET fills it
 * through the parameterless constructor using the keys in the attributes. The second constructor
 * lets callers set any subset of members, leaving the rest null. Nothing checks that Start is
 * below End or that the lists are non-empty.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class ContinuousAxis
    {
        public ContinuousAxis()
        {
        }

        public ContinuousAxis(string identification = default(string), string axisType = default(string), string axisUnit = default(string), double? start = default(double?), double? end = default(double?), string nameKey = default(string), IList<GridLine> gridLines = default(IList<GridLine>), IList<AuxiliaryAxis> auxiliaryAxis = default(IList<AuxiliaryAxis>), IList<InterpolationRow> interpolationRows = default(IList<InterpolationRow>))
        {
            Identification = identification;
            AxisType = axisType;
            AxisUnit = axisUnit;
            Start = start;
            End = end;
            NameKey = nameKey;
            GridLines = gridLines;
            AuxiliaryAxis = auxiliaryAxis;
            InterpolationRows = interpolationRows;
        }

        [JsonProperty(PropertyName = "identification")]
        public string Identification { get; set; }

        [JsonProperty(PropertyName = "axisType")]
        public string AxisType { get; set; }

        [JsonProperty(PropertyName = "axisUnit")]
        public string AxisUnit { get; set; }

        /// <summary>
        /// Nullable, so an absent "start" or "end" key yields null rather than 0; a consumer has to
        /// handle either bound being missing.
        /// </summary>
        [JsonProperty(PropertyName = "start")]
        public double? Start { get; set; }

        [JsonProperty(PropertyName = "end")]
        public double? End { get; set; }

        [JsonProperty(PropertyName = "nameKey")]
        public string NameKey { get; set; }

        [JsonProperty(PropertyName = "gridLines")]
        public IList<GridLine> GridLines { get; set; }

        [JsonProperty(PropertyName = "auxiliaryAxis")]
        public IList<AuxiliaryAxis> AuxiliaryAxis { get; set; }

        [JsonProperty(PropertyName = "interpolationRows")]
        public IList<InterpolationRow> InterpolationRows { get; set; }
    }
}
