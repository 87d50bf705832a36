/*
 * Text drawable anchored at a chart-space point plus a fixed pixel offset. The paint is cloned and
 * given the requested horizontal alignment, and vertical alignment is applied through
 * GetVerticalOffset. SetTextScaleFactor changes the font size used by both RequiredSpace and the
 * next Draw. The scale is applied to the size captured at construction, so repeated factors do not
 * compound.
 */
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Domain;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableText : IDrawable
    {
        private readonly float x;
        private readonly float y;
        private readonly float fixedOffsetX;
        private readonly float fixedOffsetY;
        private readonly string text;
        private readonly SKPaint paint;
        private readonly ETextVerticalAlignment textVerticalAlignment;
        private readonly float originalTextSize;
        private float textScaleFactor = 1;

        public DrawableText(
            float x,
            float y,
            float fixedOffsetX,
            float fixedOffsetY,
            string text,
            SKPaint paint,
            SKTextAlign textHorizontalAlignment,
            ETextVerticalAlignment textVerticalAlignment,
            int layer)
        {
            this.x = x;
            this.y = y;
            this.fixedOffsetX = fixedOffsetX;
            this.fixedOffsetY = fixedOffsetY;
            this.text = text;
            this.Layer = layer;

            // Cloning keeps the caller's paint unchanged, even though Draw later rewrites TextSize
            // on this copy.
            this.paint = paint.Clone();
            this.paint.TextAlign = textHorizontalAlignment;
            this.originalTextSize = this.paint.TextSize;
            this.textVerticalAlignment = textVerticalAlignment;
        }

        public int Layer { get; }

        public DrawableRect RequiredSpace
        {
            get
            {
                // Measuring uses a further clone, so reading the bounds never changes the stored
                // paint's size.
                var clonned = this.paint.Clone();
                clonned.TextSize = this.originalTextSize * this.textScaleFactor;
                // Null or empty text gives zero width.
                var width = string.IsNullOrEmpty(this.text) ? 0 : clonned.MeasureLocalizedText(this.text);

                // Unlike Draw, this does not transform the anchor. The box therefore mixes a
                // chart-space anchor with pixel offsets and text sizes, and the rect is created
                // with IsScalable false.
                var x = this.x + this.fixedOffsetX;
                var y = this.y + this.fixedOffsetY;

                var alignmentOffsetX = clonned.GetHorizontalOffset(this.text);
                var alignmentOffsetY = clonned.GetVerticalOffset(this.textVerticalAlignment);

                // Top is the baseline minus the full text size, and bottom is the baseline plus
                // FontMetrics.Bottom. For example, anchor y 100, size 12, vertical offset 0 and
                // Bottom 3 give 88 to 103.
                return new DrawableRect(
                    x + alignmentOffsetX,
                    y - clonned.TextSize + alignmentOffsetY,
                    x + alignmentOffsetX + width,
                    y + alignmentOffsetY + clonned.FontMetrics.Bottom,
                    false);
            }
        }

        public void Draw(ISkCanvas canvas, IChartTransformation chartTransformation)
        {
            // Nothing is drawn for null or empty text, matching the zero width that RequiredSpace
            // reports.
            if (string.IsNullOrEmpty(this.text))
            {
                return;
            }

            var x = chartTransformation.TransformX(this.x);
            var y = chartTransformation.TransformY(this.y);

            x += this.fixedOffsetX;
            y += this.fixedOffsetY;

            var offsetY = this.paint.GetVerticalOffset(this.textVerticalAlignment);

            // The stored clone's size is reset from the original size times the current factor on
            // every call.
            this.paint.TextSize = this.originalTextSize * this.textScaleFactor;

            canvas.DrawText(this.text, x, y + offsetY, this.paint);
        }

        /// <summary>
        /// Takes effect on the next RequiredSpace or Draw; for example, a factor of 0.5 on a
        /// size-14 paint gives size 7.
        /// </summary>
        public void SetTextScaleFactor(float factor)
        {
            this.textScaleFactor = factor;
        }

        public override string ToString()
        {
            return $"Text: '{this.text}'";
        }
    }
}
