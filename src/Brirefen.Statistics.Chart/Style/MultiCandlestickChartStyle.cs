/*
 * Candlestick-collection style that keeps every base paint and default offset and adds a fixed
 * MarginBetweenCharts of 20.
 */
using Brirefen.Statistics.Chart.Contract.Providers;
using Brirefen.Statistics.Chart.Contract.Style;

namespace Brirefen.Statistics.Chart.Style
{
    public class MultiCandlestickChartStyle : ChartStyleBase, IMultiCandlestickChartStyle
    {
        public int MarginBetweenCharts => 20;

        public MultiCandlestickChartStyle(IChartFontProvider chartFontProvider) : base(chartFontProvider)
        {
        }
    }
}
