/*
 * Polylines over a discrete horizontal and continuous vertical axis; nothing here is initialized.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class MultiPolylineChart
    {
        public IList<Polyline> Polylines { get; set; }

        public DiscreteValuesAxis HorizontalAxis { get; set; }

        public ContinuousAxis VerticalAxis { get; set; }
    }
}
