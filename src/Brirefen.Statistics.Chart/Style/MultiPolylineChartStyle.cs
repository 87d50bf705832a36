/*
 * Multi-polyline style that uses the base paints, offsets and label styles unchanged and only
 * passes the font provider to the base.
 */
using Brirefen.Statistics.Chart.Contract.Providers;
using Brirefen.Statistics.Chart.Contract.Style;

namespace Brirefen.Statistics.Chart.Style
{
    public class MultiPolylineChartStyle : ChartStyleBase, IMultiPolylineChartStyle
    {
        public MultiPolylineChartStyle(IChartFontProvider chartFontProvider) : base(chartFontProvider)
        {
        }
    }
}
