/*
 * Collects chart drawables in one list, turning caller coordinates (origin at the bottom left, y
 * up) into drawable coordinates by flipping y through TransformY. SetStyle must run before any Add
 * method or MaxX/MaxY, because chartStyle supplies the reference size, paints and offsets. Static
 * content goes on layer 0 and slider content on layer 1, so RemoveSlider can drop only the slider
 * before AddSlider rebuilds it. Rows of the horizontal axis description lie below y=0, at negative
 * caller y, as computed by GetHorizontalAxisDescriptionElementsYOffset. GetDrawables wraps the
 * list together with the reference size.
 */
using SkiaSharp;

using System;
using System.Collections.Generic;
using System.Linq;

using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Domain;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableBuilder : IDrawableBuilder
    {
        private const int DefaultLayer = 0;
        private const int SliderLayer = 1;

        /// <summary>
        /// Every Add method appends here in call order. ClearDrawables empties the list and
        /// RemoveSlider takes out layer 1 entries.
        /// </summary>
        private readonly IList<IDrawable> drawables;

        /// <summary>
        /// Null until SetStyle is called, yet MaxX, MaxY and every Add method read it.
        /// </summary>
        private IChartStyle chartStyle;

        public int MaxX => this.chartStyle.ReferenceWidth;

        public int MaxY => this.chartStyle.ReferenceHeight;

        public DrawableBuilder()
        {
            drawables = new List<IDrawable>();
        }

        public void SetStyle(IChartStyle chartStyleParam)
        {
            Guard.ArgumentNotNull(chartStyleParam, nameof(chartStyleParam));

            this.chartStyle = chartStyleParam;
        }

        /// <summary>
        /// Null or empty text adds nothing. Only the anchor point is flipped. The offsets are pixel
        /// shifts, and offsetY is negated because drawable y grows downward, so a positive offsetY
        /// moves the text up.
        /// </summary>
        private void AddDrawableText(int x, int y, int offsetX, int offsetY, string text, SKPaint style, SKTextAlign textHorizontalAlignment, ETextVerticalAlignment textVerticalAlignment, int layer)
        {
            if(string.IsNullOrEmpty(text))
            {
                return;
            }

            var x0 = TransformX(x);
            var y0 = TransformY(y);
            var transformedOffsetX = offsetX;
            var transformedOffsetY = -offsetY;

            this.drawables.Add(new DrawableText(x0, y0, transformedOffsetX, transformedOffsetY, text, style, textHorizontalAlignment, textVerticalAlignment, layer));
        }

        /// <summary>
        /// Spans caller y from 0 to MaxY, which after the flip is drawable y MaxY-1 down to -1.
        /// </summary>
        public void AddFullLineVertical(int x, bool isMajor = false)
        {
            var paint = isMajor ? chartStyle.SupportAxisMajor : chartStyle.SupportAxisMinor;
            AddDrawableLine(x, 0, x, MaxY, paint, DefaultLayer);
        }

        public void AddFullLineHorizontal(int y, bool isMajor = false)
        {
            var paint = isMajor ? chartStyle.SupportAxisMajor : chartStyle.SupportAxisMinor;
            AddDrawableLine(0, y, MaxX, y, paint, DefaultLayer);
        }

        /// <summary>
        /// x is the left edge of the unit-axis column. y lies beyond MaxY, so after the flip it
        /// lands at negative drawable y, above the plot's top edge; e.g. MaxY=400 and offset 15
        /// give drawable y -16.
        /// </summary>
        public void AddUnitAxisYLabel(int auxiliaryAxisIndex, string text)
        {
            var x = auxiliaryAxisIndex * chartStyle.UnitAxisWidthY;
            var y = MaxY + chartStyle.AxisLabelsYOffsetBottom;
            AddDrawableText(x, y, 0, 0, text, chartStyle.TextAxis, SKTextAlign.Left, ETextVerticalAlignment.Top, DefaultLayer);
        }

        /// <summary>
        /// Each percentile value is flipped here, and DrawableCandle receives drawable coordinates
        /// along with the candle paints and sizes taken from chartStyle.
        /// </summary>
        public void AddCandle(int x, CandleData candle)
        {
            Guard.ArgumentNotNull(candle, nameof(candle));

            var xCoordinate = TransformX(x);
            var transformedData5Percent = TransformY(candle.Data5Percent);
            var transformedData25Percent = TransformY(candle.Data25Percent);
            var transformedData50Percent = TransformY(candle.Data50Percent);
            var transformedData75Percent = TransformY(candle.Data75Percent);
            var transformedData95Percent = TransformY(candle.Data95Percent);

            AddDrawableCandle(xCoordinate, transformedData5Percent, transformedData25Percent, transformedData50Percent, transformedData75Percent, transformedData95Percent, candle.Percentile5Label, candle.Percentile95Label, candle.Show5PercentMarker, candle.Show95PercentMarker);
        }

        private void AddDrawableCandle(int x, int y5Percent, int y25Percent, int y50Percent, int y75Percent, int y95Percent, string percentile5Label, string percentile95Label, bool show5PercentMarker, bool show95PercentMarker)
        {
            var candle = new DrawableCandle(x, y5Percent, y25Percent, y50Percent, y75Percent, y95Percent,
                                            percentile5Label, percentile95Label, show5PercentMarker, show95PercentMarker,
                                            chartStyle.CandleThickness, chartStyle.CandleLabelOffset,
                                            chartStyle.CandleLine, chartStyle.CandleLine50Percent, chartStyle.CandleData,
                                            chartStyle.TextPercentile, DefaultLayer);
            this.drawables.Add(candle);
        }

        /// <summary>
        /// The bracket line sits at the row offset for axis index 2, with value index 0 and an
        /// alternation limit of 0. Both end ticks point one way (isUpside) and the midpoint tick
        /// points the other.
        /// </summary>
        public void AddGroup1Grouping(bool alternatingLabeling, int xFrom, int xTo)
        {
            var yLine = GetHorizontalAxisDescriptionElementsYOffset(alternatingLabeling, 0, 2, 0);

            AddDrawableLine(xFrom, yLine, xTo, yLine, chartStyle.SupportAxisMajor, DefaultLayer);
            AddDrawableGroupMarkerX(xFrom, yLine, isUpside: true);
            AddDrawableGroupMarkerX(xTo, yLine, isUpside: true);
            AddDrawableGroupMarkerX((xFrom + xTo) / 2, yLine, isUpside: false);
        }

        /// <summary>
        /// Calling RemoveSlider first means repeated calls replace the slider instead of stacking
        /// copies. The branches add text backgrounds, text and the line, then the intersection
        /// circles and labels, then the optional handle, all on SliderLayer.
        /// </summary>
        public void AddSlider(SliderData slider)
        {
            Guard.ArgumentNotNull(slider, nameof(slider));

            RemoveSlider();

            // Backgrounds are drawn when any intersection point or the slider itself has non-empty
            // text.
            var showIntersectionPointsValue = slider.IntersectionPoints.Any(n => !string.IsNullOrEmpty(n.Text)) || !String.IsNullOrEmpty(slider.Text);
            // The cast applies to StrokeWidth before the integer division, so a stroke of 3 gives
            // 1. The backgrounds are inset by this amount from the chart edges.
            var lineOffset = (int)chartStyle.MainAxis.StrokeWidth / 2;
            if (slider.IsHorizontal)
            {
                if (showIntersectionPointsValue)
                {
                    var backgroundHeight = (int)chartStyle.SliderIntersectionPointText.TextSize + 20;
                    // A band from slider.Y upward by text size + 20. Because fixedHeight is set,
                    // DrawableBox adds this height in pixels rather than transforming y1.
                    AddDrawableBox(lineOffset, slider.Y, MaxX - lineOffset, slider.Y + backgroundHeight, chartStyle.SliderTextBackground, false, true, SliderLayer);
                }

                if (!String.IsNullOrEmpty(slider.Text))
                {
                    var backgroundHeight = (int)chartStyle.SliderHorizontalValueText.TextSize + 20;
                    // A second band below the slider line. The slider text is anchored at the
                    // line, 10 right and, since the negated offsetY becomes +10, 10 down.
                    AddDrawableBox(lineOffset, slider.Y, MaxX - lineOffset, slider.Y - backgroundHeight, chartStyle.SliderTextBackground, false, true, SliderLayer);
                    AddDrawableText(lineOffset, slider.Y, 10, -10, slider.Text, chartStyle.SliderHorizontalValueText, SKTextAlign.Left, ETextVerticalAlignment.Bottom, SliderLayer);
                }

                AddDrawableLine(0, slider.Y, MaxX, slider.Y, chartStyle.SliderLine, SliderLayer);
            }
            else
            {
                if (showIntersectionPointsValue)
                {
                    // ShortenText is given the width left to the right of the slider minus 20. The
                    // shortened text is measured along with the point labels, and the widest one
                    // sets the background.
                    var shortenSliderText = chartStyle.SliderHorizontalValueText.ShortenText(slider.Text, MaxX - slider.X - 20);
                    var allValues = slider.IntersectionPoints.Select(n => n.Text).Append(shortenSliderText);
                    var targetWidth = chartStyle.SliderIntersectionPointText.MeasureMaxText(allValues);
                    // This is an absolute right edge, but with fixedWidth DrawableBox keeps only
                    // x1 - x0 as the width; e.g. X=300 and a widest text of 80 give x1=400 and a
                    // width of 100.
                    var backgroundWidth = slider.X + targetWidth + 20;
                    AddDrawableBox(slider.X, lineOffset, (int)backgroundWidth, MaxY - lineOffset, chartStyle.SliderTextBackground, true, false, SliderLayer);
                    // Anchored at the top of the plot (MaxY) and shifted 10 right and 10 down into
                    // the background box.
                    AddDrawableText(slider.X, MaxY, 10, -10, shortenSliderText, chartStyle.SliderHorizontalValueText, SKTextAlign.Left, ETextVerticalAlignment.Bottom, SliderLayer);
                }

                int yTop;
                if (slider.ExtendSliderToAxisDescription)
                {
                    // The line's lower end is the bottom of the boundaries over the drawables
                    // already in the list, mapped back to caller y. Only drawables added before
                    // this call count, so the axis description has to be built first to be
                    // reached.
                    var boundaries = this.drawables.GetBoundaries();
                    yTop = (int)TransformBackY(boundaries.Bottom);
                }
                else
                {
                    yTop = 0;
                }

                AddDrawableLine(slider.X, yTop, slider.X, MaxY, chartStyle.SliderLine, SliderLayer);
            }

            // The shade circle is added first with a radius one larger, then the point circle in
            // the same spot.
            foreach (var intersectionPoint in slider.IntersectionPoints)
            {
                AddCircle(intersectionPoint.X, intersectionPoint.Y, chartStyle.SliderIntersectionPointRadius + 1, chartStyle.SliderIntersectionPointShade, SliderLayer);
                AddCircle(intersectionPoint.X, intersectionPoint.Y, chartStyle.SliderIntersectionPointRadius, chartStyle.SliderIntersectionPoint, SliderLayer);
                if (slider.IsHorizontal)
                {
                    // On a horizontal slider the label is centred 10 above the point, because
                    // offsetY 10 becomes -10 in drawable y. On a vertical slider it sits 10 to the
                    // right and is centred vertically.
                    AddDrawableText(intersectionPoint.X, intersectionPoint.Y, 0, 10, intersectionPoint.Text, chartStyle.SliderIntersectionPointText, SKTextAlign.Center, ETextVerticalAlignment.Top, SliderLayer);
                }
                else
                {
                    AddDrawableText(intersectionPoint.X, intersectionPoint.Y, 10, 0, intersectionPoint.Text, chartStyle.SliderIntersectionPointText, SKTextAlign.Left, ETextVerticalAlignment.Center, SliderLayer);
                }
            }

            // The handle goes at the right end of a horizontal slider, or at caller y 0 of a
            // vertical one.
            if (slider.DrawSliderHandle)
            {
                if (slider.IsHorizontal)
                {
                    AddDrawableSliderHandle(MaxX, slider.Y);
                }
                else
                {
                    AddDrawableSliderHandle(slider.X, 0);
                }
            }
        }

        public void RemoveSlider()
        {
            // ToList snapshots the matches, so removing from drawables does not change the
            // sequence being enumerated.
            foreach (var drawable in drawables.Where(n=>n.Layer == SliderLayer).ToList())
            {
                this.drawables.Remove(drawable);
            }
        }

        private void AddDrawableSliderHandle(int x, int y)
        {
            var xCoordinate = TransformX(x);
            var yCoordinate = TransformY(y);
            var handle = new DrawableSliderHandle(xCoordinate, yCoordinate, chartStyle.SliderHandleRadius, chartStyle.SliderHandle, chartStyle.SliderHandleShade, SliderLayer);
            drawables.Add(handle);
        }

        public void AddAxisYValue(int auxiliaryAxisIndex, int y, string text)
        {
            // x is the right edge of the column before auxiliaryAxisIndex. After subtracting the
            // offset, the right-aligned text ends just left of it.
            var x = auxiliaryAxisIndex * chartStyle.UnitAxisWidthY;
            x -= chartStyle.AxisLabelsYOffsetRight;

            AddDrawableText(x, y, 0, 0, text, chartStyle.TextAxis, SKTextAlign.Right, ETextVerticalAlignment.Center, DefaultLayer);
        }

        public void AddUnitAxisXLabel(bool alternatingLabeling, int auxiliaryAxisIndex, string text)
        {
            // int.MaxValue as the limit makes every preceding row count as doubled when
            // alternatingLabeling is set. Value index 0 adds no stagger shift, and
            // AxisLabelsXOffsetTop then moves the label further down.
            var y = GetHorizontalAxisDescriptionElementsYOffset(alternatingLabeling, int.MaxValue, auxiliaryAxisIndex, 0);
            y -= chartStyle.AxisLabelsXOffsetTop;

            AddDrawableText(chartStyle.MainAxisUnitOffsetRight, y, 0, 0, text, chartStyle.TextAxis, SKTextAlign.Right, ETextVerticalAlignment.Bottom, DefaultLayer);
        }

        public void AddUnitAxisXLine(bool alternatingLabeling, int auxiliaryAxisIndex)
        {
            // The same row y as the unit label, without the label offset, drawn as a full-width
            // major line.
            var y = GetHorizontalAxisDescriptionElementsYOffset(alternatingLabeling, int.MaxValue, auxiliaryAxisIndex, 0);
            AddFullLineHorizontal(y, isMajor: true);
        }

        public void AddUnitAxisXValue(bool alternatingLabeling, int alternateLabelingUpToAxisIndex, int auxiliaryAxisIndex, int valueIndex, int x, string text, bool showMarker = false, bool hasMoreThanOneElement = false)
        {
            // The row y depends on valueIndex parity, so neighbouring values can be staggered.
            // AxisLabelStyle must have an entry at auxiliaryAxisIndex.
            var y = GetHorizontalAxisDescriptionElementsYOffset(alternatingLabeling, alternateLabelingUpToAxisIndex, auxiliaryAxisIndex, valueIndex, hasMoreThanOneElement);
            y -= chartStyle.AxisLabelsXOffsetTop;
            var paint = chartStyle.AxisLabelStyle[auxiliaryAxisIndex];

            AddDrawableText(x, y, 0, 0, text, paint, SKTextAlign.Center, ETextVerticalAlignment.Bottom, DefaultLayer);

            if (showMarker)
            {
                // The marker runs from the label up to the row's unshifted line (value index 0).
                var yGridlineValueMarker = GetHorizontalAxisDescriptionElementsYOffset(alternatingLabeling, alternateLabelingUpToAxisIndex, auxiliaryAxisIndex, 0);
                AddDrawableMarkerX(x, y, yGridlineValueMarker);
            }
        }

        /// <summary>
        /// Walks the rows above index and subtracts each row's offset plus its font size, which is
        /// doubled for alternating rows up to the limit. It then subtracts this row's offset, and
        /// for staggered values one more font size. Odd value indexes are staggered unless
        /// hasMoreThanOneElement and alternating are both set, in which case even ones are.
        /// Example: offsets [5,6], sizes [10,12], alternating, index 1, valueIndex 1 gives -(5+20)
        /// - 6 - 12 = -43. AxisOffsets and AxisLabelStyle need index+1 entries.
        /// </summary>
        private int GetHorizontalAxisDescriptionElementsYOffset(bool alternatingLabeling, int alternateLabelingUntilAxisIndex, int index, int valueIndex, bool hasMoreThanOneElement = false)
        {
            bool verticalShiftOfValue;
            if (hasMoreThanOneElement && alternatingLabeling)
            {
                verticalShiftOfValue = valueIndex % 2 == 0;
            }
            else
            {
                verticalShiftOfValue = valueIndex % 2 == 1;
            }

            var y = 0;
            for (var actualIndex = 0; actualIndex < index; ++actualIndex)
            {
                var fontSize = (int)chartStyle.AxisLabelStyle[actualIndex].TextSize;
                // heartbeat labelling
                if (alternatingLabeling && actualIndex <= alternateLabelingUntilAxisIndex)
                {
                    fontSize = fontSize * 2;
                }

                var spaceSize = chartStyle.AxisOffsets[actualIndex] + /*actual text offset*/fontSize;
                y -= spaceSize;
            }

            y -= chartStyle.AxisOffsets[index];

            // heartbeat labelling
            if (alternatingLabeling && verticalShiftOfValue && index <= alternateLabelingUntilAxisIndex)
            {
                y -= (int)chartStyle.AxisLabelStyle[index].TextSize;
            }

            return y;
        }

        private void AddDrawableMarkerX(int x, int yLabel, int yGridline)
        {
            // Starts AxisValueMarkerOffset above the label's y and ends at the gridline row.
            var y0 = yLabel + chartStyle.AxisValueMarkerOffset;
            var y1 = yGridline;
            AddDrawableLine(x, y0, x, y1, chartStyle.SupportAxisMajor, DefaultLayer);
        }

        private void AddDrawableGroupMarkerX(int x, int y, bool isUpside = false)
        {
            // An upside tick starts GroupValueMarkerOffset above y and extends upward by
            // GroupValueMarkerHeight. Otherwise the tick is mirrored below y.
            var markerStart = isUpside ? y + chartStyle.GroupValueMarkerOffset : y - chartStyle.GroupValueMarkerOffset;
            var markerEnd = isUpside ? markerStart + chartStyle.GroupValueMarkerHeight : markerStart - chartStyle.GroupValueMarkerHeight;
            AddDrawableLine(x, markerStart, x, markerEnd, chartStyle.SupportAxisMajor, DefaultLayer);
        }

        public void AddDataLine(int fromX, int fromY, int toX, int toY)
        {
            AddDrawableLine(fromX, fromY, toX, toY, chartStyle.DataLine, DefaultLayer);
        }

        public void AddPercentile(int x, int y, string text, bool placeLeft)
        {
            // placeLeft right-aligns the text, so it ends at x; otherwise it starts at x.
            AddDrawableText(x, y, 0, 0, text, chartStyle.TextPercentile, placeLeft ? SKTextAlign.Right : SKTextAlign.Left, ETextVerticalAlignment.Center, DefaultLayer);
        }

        public void AddSurroundingGridLines()
        {
            // Spans caller (0,0) to (MaxX,MaxY), which is drawable y MaxY-1 to -1, and both axes
            // are scaled by the transformation.
            AddDrawableBox(0, 0, MaxX, MaxY, chartStyle.MainAxis, false, false, DefaultLayer);
        }

        public void ClearDrawables()
        {
            this.drawables.Clear();
        }

        public IDrawableContainer GetDrawables()
        {
            return new DrawableContainer(drawables, MaxX, MaxY);
        }

        private void AddDrawableLine(int x0, int y0, int x1, int y1, SKPaint paint, int layer)
        {
            var transformedX0 = TransformX(x0);
            var transformedY0 = TransformY(y0);

            var transformedx1 = TransformX(x1);
            var transformedy1 = TransformY(y1);

            this.drawables.Add(new DrawableLine(transformedX0, transformedY0, transformedx1, transformedy1, paint, layer));
        }

        /// <summary>
        /// When a fixed flag is set, the second corner on that axis only sets the length that
        /// DrawableBox adds in pixels.
        /// </summary>
        private void AddDrawableBox(int x0, int y0, int x1, int y1, SKPaint paint, bool fixedWidth, bool fixedHeight, int layer)
        {
            var transformedX0 = TransformX(x0);
            var transformedY0 = TransformY(y0);

            var transformedX1 = TransformX(x1);
            var transformedY1 = TransformY(y1);

            this.drawables.Add(new DrawableBox(transformedX0, transformedY0, transformedX1, transformedY1, paint, fixedWidth, fixedHeight, layer));
        }

        private void AddCircle(int cx, int cy, int radius, SKPaint paint, int layer)
        {
            var x = TransformX(cx);
            var y = TransformY(cy);
            var circle = new DrawableCircle(x, y, radius, paint, layer);
            this.drawables.Add(circle);
        }

        /// <summary>
        /// TransformBackX is the identity. TransformBackY undoes TransformY; e.g. MaxY=400:
        /// TransformY(0)=399 and TransformBackY(399)=0.
        /// </summary>
        public float TransformBackX(float x)
        {
            return x;
        }

        public float TransformBackY(float y)
        {
            return MaxY - y - 1;
        }

        private int TransformX(int x)
        {
            return x;
        }

        private int TransformY(int y)
        {
            return MaxY - y - 1 /* start is [0,0] */;
        }
    }
}
