using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Domain;
using SkiaSharp;

namespace Brirefen.Statistics.Chart.Charts
{
    /// <summary>
    /// Stands for a statistic whose chart type no factory handles: draws nothing and has no slider.
    /// </summary>
    public class NotSupportedChart : IChart
    {
        /// <summary>
        /// The same empty SliderData is returned by every call to RecalculateSliderData.
        /// </summary>
        public ISliderData SliderData { get; } = new SliderData();

        public SKRect DrawChart(ChartDrawConfig chartDrawConfig, ISkCanvas canvas)
        {
            return SKRect.Empty;
        }

        /// <summary>
        /// Always returns false, since there is no slider to move.
        /// </summary>
        public bool UpdateSlider(float x, float y)
        {
            return false;
        }

        public ISliderData RecalculateSliderData()
        {
            return this.SliderData;
        }
    }
}
