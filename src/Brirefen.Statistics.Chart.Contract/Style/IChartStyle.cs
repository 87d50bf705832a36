/*
 * Lists the paints and pixel sizes a chart renderer reads for text, axes, data lines, slider and
 * candles, together with a reference width and height. Chart-kind interfaces derive from it, and
 * only the multi-candlestick one adds a member: the margin between charts. SetTextScale is the
 * only method and takes a text scale factor.
 */
using SkiaSharp;

namespace Brirefen.Statistics.Chart.Contract.Style
{
    public interface IChartStyle
    {
        int ReferenceWidth { get; }

        int ReferenceHeight { get; }

        SKPaint TextAxis { get; }

        SKPaint TextAxisLarge { get; }

        SKPaint TextPercentile { get; }

        SKPaint MainAxis { get; }

        SKPaint SupportAxisMinor { get; }

        SKPaint SupportAxisMajor { get; }

        SKPaint DataLine { get; }

        SKPaint SliderLine { get; }

        SKPaint SliderIntersectionPoint { get; }

        SKPaint SliderIntersectionPointShade { get; }

        SKPaint SliderTextBackground { get; }

        SKPaint SliderIntersectionPointText { get; }

        SKPaint SliderHorizontalValueText { get; }

        int SliderIntersectionPointRadius { get; }

        SKPaint SliderHandle { get; }

        SKPaint SliderHandleShade { get; }

        int SliderHandleRadius { get; }

        /// <summary>
        /// An array, unlike the other metrics; how many entries it holds is left to the
        /// implementation.
        /// </summary>
        int[] AxisOffsets { get; }

        int AxisLabelsXOffsetTop { get; }

        int AxisLabelsYOffsetBottom { get; }

        int AxisLabelsYOffsetRight { get; }

        int MainAxisUnitOffsetRight { get; }

        int UnitAxisWidthY { get; }

        int AxisValueMarkerHeight { get; }

        int AxisValueMarkerOffset { get; }

        int GroupValueMarkerHeight { get; }

        int GroupValueMarkerOffset { get; }

        int CandleThickness { get; }

        SKPaint CandleLine { get; }

        SKPaint CandleLine50Percent { get; }

        SKPaint CandleData { get; }

        int CandleLabelOffset { get; }

        SKPaint[] AxisLabelStyle { get; }

        void SetTextScale(float factor);
    }

    /// <summary>
    /// This interface and the next two add nothing to IChartStyle; they only let a style be typed
    /// for one chart kind.
    /// </summary>
    public interface ICandlestickChartStyle : IChartStyle
    {
    }

    public interface IMultilineChartStyle : IChartStyle
    {
    }

    public interface IMultiPolylineChartStyle : IChartStyle
    {
    }

    public interface IMultiCandlestickChartStyle : ICandlestickChartStyle, IChartStyle
    {
        int MarginBetweenCharts { get; }
    }
}
