/*
 * Describes a numeric axis by its type, unit, label key and Start to End range, together with grid
 * lines, auxiliary axes and interpolation rows. The constructor creates all three lists empty, so
 * they are only null if a caller assigns null.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class ContinuousAxis
    {
        public ContinuousAxis()
        {
            this.AuxiliaryAxis = new List<AuxiliaryAxis>();
            GridLines = new List<GridLine>();
            InterpolationRows = new List<InterpolationRow>();
        }

        public AxisType AxisType { get; set; }

        public Unit AxisUnit { get; set; }

        public string AxisUnitLabelKey { get; set; }

        public double Start { get; set; }

        public double End { get; set; }


        public IList<GridLine> GridLines { get; set; }

        public IList<AuxiliaryAxis> AuxiliaryAxis { get; set; }

        public IList<InterpolationRow> InterpolationRows { get; set; }
    }
}
