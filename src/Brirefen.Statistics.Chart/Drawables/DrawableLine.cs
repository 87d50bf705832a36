/*
 * Straight line between two chart-space endpoints. Draw maps both endpoints through the chart
 * transformation and strokes them with the paint supplied by the caller, which is not cloned.
 */
using System;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableLine : IDrawable
    {
        private readonly float x0;
        private readonly float y0;
        private readonly float x1;
        private readonly float y1;
        private readonly SKPaint paint;

        public DrawableLine(float x0, float y0, float x1, float y1, SKPaint paint, int layer)
        {
            this.x0 = x0;
            this.y0 = y0;
            this.x1 = x1;
            this.y1 = y1;
            this.paint = paint;
            this.Layer = layer;
        }

        public int Layer { get; }

        /// <summary>
        /// Bounds take the min and max of each coordinate, so endpoint order does not matter; for
        /// example (5,8)-(2,3) gives [2, 3, 5, 8].
        /// </summary>
        public DrawableRect RequiredSpace => new DrawableRect(
            Math.Min(this.x0, this.x1),
            Math.Min(this.y0, this.y1),
            Math.Max(this.x0, this.x1),
            Math.Max(this.y0, this.y1),
            true);

        public void Draw(ISkCanvas canvas, IChartTransformation chartTransformation)
        {
            var scX0 = chartTransformation.TransformX(this.x0);
            var scY0 = chartTransformation.TransformY(this.y0);
            var scX1 = chartTransformation.TransformX(this.x1);
            var scY1 = chartTransformation.TransformY(this.y1);
            canvas.DrawLine(scX0, scY0, scX1, scY1, this.paint);
        }

        public override string ToString()
        {
            // This label is only for debugging. Equal x values report VerticalLine, and every
            // other line, including diagonal ones, reports HorizontalLine.
            if (this.x0 == this.x1)
            {
                return "VerticalLine";
            }

            return "HorizontalLine";
        }
    }
}
