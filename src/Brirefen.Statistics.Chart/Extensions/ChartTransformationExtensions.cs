/*
 * Applies a chart transformation to each edge of a rectangle.
 */
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class ChartTransformationExtensions
    {
        public static DrawableRect Transform(this IChartTransformation chartTransformation, DrawableRect drawableRect)
        {
            // Left and Right go through TransformX, and Top and Bottom go through TransformY;
            // IsScalable is carried over unchanged.
            return new DrawableRect(chartTransformation.TransformX(drawableRect.Left), chartTransformation.TransformY(drawableRect.Top), chartTransformation.TransformX(drawableRect.Right), chartTransformation.TransformY(drawableRect.Bottom), drawableRect.IsScalable);
        }
    }
}
