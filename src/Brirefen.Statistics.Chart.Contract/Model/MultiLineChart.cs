/*
 * Line chart whose segments are plotted against two continuous axes. The constructor creates an
 * empty line list and both axes, so none of them start null. LabelPlacement is a free string.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class MultiLineChart
    {
        public MultiLineChart()
        {
            Lines = new List<Line>();
            HorizontalAxis = new ContinuousAxis();
            VerticalAxis = new ContinuousAxis();
        }

        public IList<Line> Lines { get; set; }

        public ContinuousAxis HorizontalAxis { get; set; }

        public ContinuousAxis VerticalAxis { get; set; }

        public string LabelPlacement { get; set; }
    }
}
