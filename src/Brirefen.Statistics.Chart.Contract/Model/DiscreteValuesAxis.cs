/*
 * A category axis: an identification string and its discrete gridlines.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class DiscreteValuesAxis
    {
        public string Identification { get; set; }

        public IList<DiscreteGridline> Gridlines { get; set; }
    }
}
