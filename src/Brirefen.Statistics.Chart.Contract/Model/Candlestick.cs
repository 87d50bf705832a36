/*
 * One candle: a horizontal key, its list of percentile values and a characteristic string.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class Candlestick
    {
        public string HorizontalKey { get; set; }

        public IList<PercentileValue> PercentileValues { get; set; }

        public string BrirefenProductCharacteristic { get; set; }
    }
}
