/*
 * Draws a round slider handle: concentric circles with three short parallel vertical lines in the
 * middle. The centre is in chart coordinates and goes through the transformation, while the radius
 * is in pixels. RequiredSpace uses the untransformed centre ± radius.
 */
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableSliderHandle : IDrawable
    {
        private readonly int cx;
        private readonly int cy;
        private readonly int radius;
        private readonly SKPaint background;
        private readonly SKPaint shade;

        public DrawableSliderHandle(int cx, int cy, int radius, SKPaint background, SKPaint shade, int layer)
        {
            this.cx = cx;
            this.cy = cy;
            this.radius = radius;
            this.background = background;
            this.shade = shade;
            this.Layer = layer;
        }

        public int Layer { get; }

        public DrawableRect RequiredSpace => new DrawableRect(
            this.cx - this.radius,
            this.cy - this.radius,
            this.cx + this.radius,
            this.cy + this.radius,
            true);

        public void Draw(ISkCanvas canvas, IChartTransformation chartTransformation)
        {
            var cx = chartTransformation.TransformX(this.cx);
            var cy = chartTransformation.TransformY(this.cy);
            int radius = this.radius;
            // Line length and spacing scale with the radius. For radius 10, each line is 7 pixels
            // long (3.5 on each side of cy), and the outer lines sit 2.4 pixels left and right of
            // the centre.
            float halfArrowLines = (float)(radius * 2 * 0.35) / 2;
            float arrowLinesOffset = (float)(radius * 2 * 0.12);

            // Circles are drawn largest first, alternating shade and background, so later ones
            // paint over earlier ones. The result is a one-pixel shade edge, the background disc,
            // a shade ring between 65% and 80% of the radius, and a background centre.
            canvas.DrawCircle(cx, cy, radius + 1, this.shade);
            canvas.DrawCircle(cx, cy, radius, this.background);
            canvas.DrawCircle(cx, cy, (float)(radius * 0.8), this.shade);
            canvas.DrawCircle(cx, cy, (float)(radius * 0.65), this.background);
            canvas.DrawLine(cx - arrowLinesOffset, cy - halfArrowLines, cx - arrowLinesOffset, cy + halfArrowLines, this.shade);
            canvas.DrawLine(cx, cy - halfArrowLines, cx, cy + halfArrowLines, this.shade);
            canvas.DrawLine(cx + arrowLinesOffset, cy - halfArrowLines, cx + arrowLinesOffset, cy + halfArrowLines, this.shade);
        }
    }
}
