/*
 * Merges rects into their common bounding box. The input is enumerated once via ToList, and an
 * empty sequence makes Min throw InvalidOperationException.
 */
using SkiaSharp;

using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Chart.Extensions
{
    
    public static class SkRectExtensions
    {
        public static SKRect MergeRects(this IEnumerable<SKRect> rects)
        {
            var list = rects.ToList();
            var minLeft = list.Min(n => n.Left);
            var minTop = list.Min(n => n.Top);
            var maxRight = list.Max(n => n.Right);
            var maxBottom = list.Max(n => n.Bottom);
            return new SKRect(minLeft, minTop, maxRight, maxBottom);
        }
    }
}
