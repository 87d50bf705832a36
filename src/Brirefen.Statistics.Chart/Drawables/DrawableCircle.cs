/*
 * Circle drawable whose centre is in chart coordinates and whose radius is in pixels. Draw
 * transforms only the centre and passes the radius to the canvas unchanged. RequiredSpace reports
 * the untransformed centre ± radius.
 */
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableCircle : IDrawable
    {
        private readonly float cx;
        private readonly float cy;
        private readonly float radius;
        private readonly SKPaint paint;

        public DrawableCircle(float cx, float cy, float radius, SKPaint paint, int layer)
        {
            this.cx = cx;
            this.cy = cy;
            this.radius = radius;
            this.paint = paint;
            this.Layer = layer;
        }

        public int Layer { get; }

        /// <summary>
        /// The bounds are flagged scalable, whereas DrawableText builds its bounds with this flag
        /// false.
        /// </summary>
        public DrawableRect RequiredSpace => new DrawableRect(
            this.cx - this.radius,
            this.cy - this.radius,
            this.cx + this.radius,
            this.cy + this.radius,
            true);

        public void Draw(ISkCanvas canvas, IChartTransformation chartTransformation)
        {
            var scX = chartTransformation.TransformX(this.cx);
            var scY = chartTransformation.TransformY(this.cy);
            canvas.DrawCircle(
                scX,
                scY,
                this.radius,
                this.paint);
        }
    }
}
