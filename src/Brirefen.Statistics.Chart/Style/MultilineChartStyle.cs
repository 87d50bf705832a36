/*
 * Multiline style identical to the base style; it only passes the font provider to the base
 * constructor.
 */
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Providers;
using Brirefen.Statistics.Chart.Contract.Style;

namespace Brirefen.Statistics.Chart.Style
{
    public class MultilineChartStyle : ChartStyleBase, IMultilineChartStyle
    { 
        public MultilineChartStyle(IChartFontProvider chartFontProvider) : base(chartFontProvider)
        {
        }
    }
}
