/*
 * Candlestick style that sets the second and third axis-row offsets to 10 and 15 and draws those
 * rows with the large bold axis text. Both arrays are rebuilt on every read, so they follow the
 * current text scale.
 */
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Providers;
using Brirefen.Statistics.Chart.Contract.Style;

namespace Brirefen.Statistics.Chart.Style
{
    public class CandlestickChartStyle : ChartStyleBase, ICandlestickChartStyle
    {
        private const int Axis1Offset = 0;
        private const int AxisGroup1Offset = 10;
        private const int AxisGroup2Offset = 15;

        public override int[] AxisOffsets => new[] { Axis1Offset, AxisGroup1Offset, AxisGroup2Offset };

        public override SKPaint[] AxisLabelStyle => new[] { TextAxis, TextAxisLarge, TextAxisLarge };

        public CandlestickChartStyle(IChartFontProvider chartFontProvider) : base(chartFontProvider)
        {
        }
    }
}
