/*
 * Collects a chart's drawables, given in integer chart coordinates, and hands them out as a
 * container. The drawables are full grid lines, axis labels and values, candles, groupings, data
 * lines, percentile labels, surrounding grid lines and a slider. A style is set with SetStyle, and
 * ClearDrawables empties what was collected so the builder can be filled again.
 */
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Domain;

namespace Brirefen.Statistics.Chart.Drawables
{
    public interface IDrawableBuilder
    {
        int MaxX { get; }

        int MaxY { get; }

        void SetStyle(IChartStyle chartStyleParam);

        void ClearDrawables();

        /// <summary>
        /// Returns what was added since the last clear, together with the chart size.
        /// </summary>
        IDrawableContainer GetDrawables();

        void AddFullLineVertical(int x, bool isMajor = false);

        void AddFullLineHorizontal(int y, bool isMajor = false);

        void AddUnitAxisYLabel(int auxiliaryAxisIndex, string text);

        void AddAxisYValue(int auxiliaryAxisIndex, int y, string text);

        void AddUnitAxisXLabel(bool alternatingLabeling, int auxiliaryAxisIndex, string text);

        void AddUnitAxisXLine(bool alternatingLabeling, int auxiliaryAxisIndex);

        void AddUnitAxisXValue(bool alternatingLabeling, int alternateLabelingUpToAxisIndex, int auxiliaryAxisIndex, int valueIndex, int x, string text, bool showMarker = false, bool hasMoreThanOneElement = false);

        void AddCandle(int x, CandleData candle);

        void AddGroup1Grouping(bool alternatingLabeling, int xFrom, int xTo);

        void AddDataLine(int fromX, int fromY, int toX, int toY);

        void AddPercentile(int x, int y, string text, bool placeLeft);

        void AddSurroundingGridLines();

        void AddSlider(SliderData slider);

        void RemoveSlider();

        /// <summary>
        /// Map a drawn coordinate back to a chart coordinate.
        /// </summary>
        float TransformBackX(float x);

        float TransformBackY(float y);
    }
}
