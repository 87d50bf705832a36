/*
 * A rectangle drawable whose corners are stored in builder coordinates and are mapped through a
 * chart transformation only when it is drawn. Either axis can keep its original length instead of
 * being scaled. RequiredSpace reports the untransformed bounds with the corners sorted.
 */
using SkiaSharp;

using System;

using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Domain;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableBox : IDrawable
    {
        private readonly SKPaint paint;
        private readonly bool fixedWidth;
        private readonly bool fixedHeight;

        private readonly float x0;
        private readonly float y0;
        private readonly float x1;
        private readonly float y1;

        public int Layer { get; }
        /// <summary>
        /// Min/Max sort the corners, so a box built with y1 &lt; y0 still reports a rect with a
        /// positive height.
        /// </summary>
        public DrawableRect RequiredSpace => new DrawableRect(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1), true);

        public DrawableBox(float x0, float y0, float x1, float y1, SKPaint paint, bool fixedWidth, bool fixedHeight, int layer)
        {
            this.x0 = x0;
            this.y0 = y0;
            this.x1 = x1;
            this.y1 = y1;
            this.paint = paint;
            this.fixedWidth = fixedWidth;
            this.fixedHeight = fixedHeight;
            Layer = layer;
        }

        public void Draw(ISkCanvas canvas, IChartTransformation chartTransformation)
        {
            var width = x1 - x0;
            var height = y1 - y0;

            var transformedX0 = chartTransformation.TransformX(x0);
            // With fixedWidth only x0 is transformed and the raw width is added, so the box keeps
            // its length along that axis; e.g. x0=100, x1=160, TransformX(100)=250 gives a right
            // edge of 310.
            var transformedX1 = fixedWidth ? transformedX0 + width : chartTransformation.TransformX(x1);

            var transformedY0 = chartTransformation.TransformY(y0);
            var transformedY1 = fixedHeight ? transformedY0 + height : chartTransformation.TransformY(y1);

            var rect = new SKRect(transformedX0, transformedY0, transformedX1, transformedY1);
            canvas.DrawRect(rect, paint);
        }
    }
}
