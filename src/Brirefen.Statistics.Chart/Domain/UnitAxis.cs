/*
 * Pairs a unit name with the labels placed along that axis.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Domain
{
    public class UnitAxis
    {
        public UnitAxis(string unit, IEnumerable<AxisLabel> axisLabels)
        {
            this.Unit = unit;

            // The labels are copied into a list owned by this axis, so later changes to the passed
            // sequence do not affect it; a null sequence makes AddRange throw.
            this.Labels = new List<AxisLabel>();
            this.Labels.AddRange(axisLabels);
        }

        public string Unit { get; }

        public List<AxisLabel> Labels { get; }

        public override string ToString()
        {
            return $"Unit={this.Unit}, LabelsCount={this.Labels.Count}";
        }
    }
}
