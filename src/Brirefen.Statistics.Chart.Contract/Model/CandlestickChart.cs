/*
 * Groups candlesticks under a discrete horizontal axis and a continuous vertical axis. No list or
 * axis is created here, so each may be null.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class CandlestickChart
    {
        public int Order { get; set; }

        public bool DisplayPercentileLabel { get; set; }

        public IList<Candlestick> Candlesticks { get; set; }

        public DiscreteValuesAxis HorizontalAxis { get; set; }

        public ContinuousAxis VerticalAxis { get; set; }
    }
}
