/*
 * Draws one box-plot candle from chart-space percentile positions. The constructor stores the
 * positions, labels, marker flags and paints. RequiredSpace reports the chart-space bounds of the
 * whisker and box for layout. Draw maps each position through the chart transformation, then
 * paints the whisker, the 25–75 box, the median line, the optional end ticks and the optional
 * percentile labels. Only the label paint is cloned; the other three paints are kept by reference
 * and shared with the caller.
 */
using System;
using System.Linq;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Domain;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableCandle : IDrawable
    {
        private readonly float x;
        private readonly float y5Percent;
        private readonly float y25Percent;
        private readonly float y50Percent;
        private readonly float y75Percent;
        private readonly float y95Percent;
        private readonly string percentile5Label;
        private readonly string percentile95Label;
        private readonly bool show5PercentMarker;
        private readonly bool show95PercentMarker;
        /// <summary>
        /// Box width in pixels. Draw adds it after TransformX, but RequiredSpace adds it to the
        /// untransformed x.
        /// </summary>
        private readonly float candleThickness;
        /// <summary>
        /// Pixel gap between a percentile label and the whisker end it belongs to.
        /// </summary>
        private readonly int candleLabelOffset;
        private readonly SKPaint candleLinePaint;
        private readonly SKPaint candleLine50PercentPaint;
        private readonly SKPaint candleDataPaint;
        private readonly SKPaint percentileLabelPaint;

        public DrawableCandle(
            float x,
            float y5Percent,
            float y25Percent,
            float y50Percent,
            float y75Percent,
            float y95Percent,
            string percentile5Label,
            string percentile95Label,
            bool show5PercentMarker,
            bool show95PercentMarker,
            float candleThickness,
            int candleLabelOffset,
            SKPaint candleLinePaint,
            SKPaint candleLine50PercentPaint,
            SKPaint candleDataPaint,
            SKPaint percentileLabelPaint,
            int layer)
        {
            this.x = x;
            this.y5Percent = y5Percent;
            this.y25Percent = y25Percent;
            this.y50Percent = y50Percent;
            this.y75Percent = y75Percent;
            this.y95Percent = y95Percent;
            this.percentile5Label = percentile5Label;
            this.percentile95Label = percentile95Label;
            this.show5PercentMarker = show5PercentMarker;
            this.show95PercentMarker = show95PercentMarker;
            this.candleThickness = candleThickness;
            this.candleLabelOffset = candleLabelOffset;
            this.candleLinePaint = candleLinePaint;
            this.candleLine50PercentPaint = candleLine50PercentPaint;
            this.candleDataPaint = candleDataPaint;
            // The label paint is cloned before its alignment is forced to center, so the caller's
            // paint keeps its own TextAlign. Labels are then centered on the candle's x.
            this.percentileLabelPaint = percentileLabelPaint.Clone();
            this.percentileLabelPaint.TextAlign = SKTextAlign.Center;
            this.Layer = layer;
        }

        public int Layer { get; }

        public DrawableRect RequiredSpace
        {
            get
            {
                // Bounds span x ± half the thickness, and from the smallest to the largest of the
                // four outer percentiles. For example, x 10 and thickness 8 give left 6 and right
                // 14. The median is not included.
                var halfThickness = this.candleThickness / 2;
                var x = new[] { this.x - halfThickness, this.x + halfThickness };
                var y = new[] { this.y5Percent, this.y95Percent, this.y25Percent, this.y75Percent };
                return new DrawableRect(
                    x.Min(),
                    y.Min(),
                    x.Max(),
                    y.Max(),
                    true);
            }
        }

        public void Draw(ISkCanvas canvas, IChartTransformation chartTransformation)
        {
            var halfThickness = this.candleThickness / 2;

            var x = chartTransformation.TransformX(this.x);
            var x0 = x - halfThickness;
            var x1 = x + halfThickness;

            var y05 = chartTransformation.TransformY(this.y5Percent);
            var y25 = chartTransformation.TransformY(this.y25Percent);
            var y50 = chartTransformation.TransformY(this.y50Percent);
            var y75 = chartTransformation.TransformY(this.y75Percent);
            var y95 = chartTransformation.TransformY(this.y95Percent);
            // Negative half of the whisker stroke width; a StrokeWidth of 2 gives -1. By default
            // it shifts the 95% tick by +half a stroke and the 5% tick by -half a stroke in pixel
            // y.
            var halfSize5PercentLinePixels = -this.candleLinePaint.StrokeWidth / 2;

            // Draw line for q1 - q99 or q05 - q95
            canvas.DrawLine(x, y05, x, y95, this.candleLinePaint);

            // Draw rectChart for q25 - q75
            var top = y75;
            // SKRect takes left, top, right, bottom, so the 75% pixel y is passed as the top edge
            // and the 25% pixel y as the bottom edge.
            var rect = new SKRect(
                Convert.ToSingle(x0),
                Convert.ToSingle(top),
                Convert.ToSingle(x1),
                Convert.ToSingle(y25));
            canvas.DrawRect(rect, this.candleDataPaint);

            var y95Offset = -halfSize5PercentLinePixels;
            var y05Offset = halfSize5PercentLinePixels;
            var med50Offset = 0f;
            // When the 5% and 95% ends map to the same pixel y, the 95% tick and the median use
            // the same offset as the 5% tick (-1 for stroke width 2), so all three coincide. The
            // median line drawn next is inset 1 pixel from each box edge.
            if (y05 == y95)
            {
                y95Offset = halfSize5PercentLinePixels;
                med50Offset = halfSize5PercentLinePixels;
            }

            // Draw line for q50
            canvas.DrawLine(x0 + 1, y50 + med50Offset, x1 - 1, y50 + med50Offset, this.candleLine50PercentPaint);

            // Both end ticks span the full box width, from x0 to x1.
            if (this.show95PercentMarker)
            {
                // Draw horizontal line at q95
                canvas.DrawLine(x0, y95 + y95Offset, x1, y95 + y95Offset, this.candleLinePaint);
            }

            if (this.show5PercentMarker)
            {
                // Draw horizontal line at q05
                canvas.DrawLine(x0, y05 + y05Offset, x1, y05 + y05Offset, this.candleLinePaint);
            }

            // Draw the label
            if (!string.IsNullOrEmpty(this.percentile5Label))
            {
                // This compares untransformed values. If the 5% value is the larger one, the label
                // moves by the paint's bottom-alignment offset plus the gap. Otherwise it moves by
                // -candleLabelOffset in pixel y, which is upward on a Skia canvas.
                var offsetFromY = (this.y5Percent > this.y95Percent ? this.percentileLabelPaint.GetVerticalOffset(ETextVerticalAlignment.Bottom) + this.candleLabelOffset : -this.candleLabelOffset);

                canvas.DrawText(
                    this.percentile5Label,
                    x,
                    y05 + offsetFromY,
                    this.percentileLabelPaint);
            }

            // Draw the label
            if (!string.IsNullOrEmpty(this.percentile95Label))
            {
                float offsetFromY;
                // When both ends are equal, the 95% label is placed 30 pixels above its point. At
                // the same point the 5% label takes the -candleLabelOffset branch.
                if (this.y5Percent == this.y95Percent)
                {
                    offsetFromY = -30f;
                }
                else
                {
                    // Mirror of the 5% rule: the 95% label gets the bottom-alignment offset plus
                    // the gap when its value is the larger one, and -candleLabelOffset otherwise.
                    offsetFromY = (this.y95Percent > this.y5Percent ? this.percentileLabelPaint.GetVerticalOffset(ETextVerticalAlignment.Bottom) + this.candleLabelOffset : -this.candleLabelOffset);
                }

                canvas.DrawText(
                    this.percentile95Label,
                    x,
                    y95 + offsetFromY,
                    this.percentileLabelPaint);
            }
        }
    }
}
