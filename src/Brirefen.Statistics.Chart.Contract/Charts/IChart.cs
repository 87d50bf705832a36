using System.Collections.Generic;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Wrappers;

namespace Brirefen.Statistics.Chart.Contract.Charts
{
    /// <summary>
    /// Draws a chart and holds a slider position. RecalculateSliderData reuses the coordinates last
    /// set through UpdateSlider.
    /// </summary>
    public interface IChart
    {
        /// <summary>
        /// Draws the chart to the given canvas
        /// </summary>
        SKRect DrawChart(ChartDrawConfig chartDrawConfig, ISkCanvas canvas);

        /// <summary>
        /// Set the slider
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        /// <returns>When the slider should be drawn, returns true, otherwise false.</returns>
        bool UpdateSlider(float x, float y);

        /// <summary>
        /// Gets the data used for displaying the slider
        /// </summary>
        ISliderData SliderData { get; }

        /// <summary>
        /// Recalculates the slider data with currently set X and Y coordinates
        /// </summary>
        /// <returns>Slider data object. Position depends on current X and Y coordinates</returns>
        ISliderData RecalculateSliderData();
    }
    /// <summary>
    /// A point where the slider crosses a plotted series. Its labels are strings that are already
    /// formatted for display.
    /// </summary>
    public interface ISliderIntersectionPoint
    {
        int X { get; }

        int Y { get; }

        string Text { get; }

        string Percentile { get; }

        string PercentileValue { get; }

        bool IsLongLabel { get; }

        bool IsLongValue { get;  }
    }

    /// <summary>
    /// Slider state for rendering. Text, unit and value are strings that are already formatted.
    /// IntersectionPoints holds the crossed series.
    /// </summary>
    public interface ISliderData
    {
        int X { get; }

        int Y { get; }

        bool IsHorizontal { get; }

        bool ExtendSliderToAxisDescription { get; }

        bool DrawSliderHandle { get; }

        string Text { get; }

        IList<ISliderIntersectionPoint> IntersectionPoints { get; }

        string SliderUnit { get; }

        string SliderValue { get; }

        bool IsLongLabel { get; }

        bool IsLongValue { get; }
    }
}
