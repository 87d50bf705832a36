/*
 * Line for one percentile, given as an ordered list of nodes.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class Polyline
    {
        public int PercentileValue { get; set; }

        public IList<Node> Nodes { get; set; }
    }
}
