/*
 * Describes an extra axis with its own unit, label key, ticks and order; the constructor starts
 * Ticks as an empty list.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class AuxiliaryAxis
    {
        public AuxiliaryAxis()
        {
            Ticks = new List<AxisTick>();
        }

        public Unit AxisUnit { get; set; }

        public string AxisUnitLabelKey { get; set; }

        public IList<AxisTick> Ticks { get; set; }

        public int Order { get; set; }
    }
}
