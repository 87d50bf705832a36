/*
 * A numeric value paired with the unit it is expressed in.
 */
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class InterpolationRow
    {
        public double Value { get; set; }

        public Unit Unit { get; set; }
    }
}
