/*
 * Geometry helpers for DrawableRect: the bounding box of many rects, bound and overlap tests,
 * conversion to SKRect, and shifting a rect by the displacement that a chart transformation
 * applies to its centre, which keeps the size.
 */
using SkiaSharp;

using System;
using System.Collections.Generic;

using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class DrawableRectExtensions
    {
        /// <summary>
        /// An empty input returns an inverted rect with Left/Top at float.MaxValue and Right/Bottom
        /// at float.MinValue.
        /// </summary>
        public static DrawableRect GetBoundaries(this IEnumerable<DrawableRect> rects)
        {
            float x = float.MaxValue;
            float y = float.MaxValue;
            float x2 = float.MinValue;
            float y2 = float.MinValue;
            foreach (DrawableRect r in rects)
            {
                x = Math.Min(x, r.Left);
                y = Math.Min(y, r.Top);
                x2 = Math.Max(x2, r.Right);
                y2 = Math.Max(y2, r.Bottom);
            }

            return new DrawableRect(x, y, x2, y2, true);
        }

        public static bool IsOutOfBound(this DrawableRect rect, int width, int height)
        {
            // Right and Bottom are exclusive limits: a rect with Right == width counts as out of
            // bounds.
            return rect.Left < 0F || rect.Top < 0F || rect.Right >= width || rect.Bottom >= height;
        }

        public static SKRect ToSkRect(this DrawableRect rect)
        {
            return new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        public static bool Overlaps(this DrawableRect rect1, DrawableRect rect2)
        {
            // Each axis is tested with >=, so rects that only touch at an edge count as
            // overlapping.
            return Overlaps(rect1.Left, rect1.Right, rect2.Left, rect2.Right)
                   && Overlaps(rect1.Top, rect1.Bottom, rect2.Top, rect2.Bottom);
        }

        private static bool Overlaps(float min1, float max1, float min2, float max2)
        {
            return max1 >= min2 && max2 >= min1;
        }

        public static DrawableRect Transform(this DrawableRect rect, IChartTransformation chartTransformation)
        {
            // Only the centre is transformed and the whole rect is moved by that shift; e.g. Left
            // 10, Width 20, centre 20, TransformX(20)=50 moves it by 30 to 40..60.
            float centerX = rect.Left + rect.Width / 2;
            float centerY = rect.Top + rect.Height / 2;
            float transformedCenterX = chartTransformation.TransformX(centerX);
            float transformedCenterY = chartTransformation.TransformY(centerY);
            return rect.Move(transformedCenterX - centerX, transformedCenterY - centerY);
        }

        public static DrawableRect Move(this DrawableRect rect, float offsetX, float offsetY)
        {
            return new DrawableRect(rect.Left + offsetX, rect.Top + offsetY, rect.Right + offsetX,
                                    rect.Bottom + offsetY, rect.IsScalable);
        }
    }
}
