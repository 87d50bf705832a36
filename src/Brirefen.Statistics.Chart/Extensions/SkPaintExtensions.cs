/*
 * Computes text placement offsets for a paint: the vertical offset from an alignment and the text
 * size, the horizontal offset from the paint's TextAlign and the measured width, and the widest of
 * several texts.
 */
using SkiaSharp;

using System;
using System.Collections.Generic;
using System.Linq;

using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Domain;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class SkPaintExtensions
    {
        public static float GetVerticalOffset(this SKPaint paint, ETextVerticalAlignment textVerticalAlignment)
        {
            // For TextSize 20, Top, Center and Bottom give 0, 9 and 18. Any other enum value
            // throws ArgumentException.
            switch (textVerticalAlignment)
            {
                case ETextVerticalAlignment.Top:
                    return 0f;
                case ETextVerticalAlignment.Center:
                    return (paint.TextSize / 2) - 1f;
                case ETextVerticalAlignment.Bottom:
                    return paint.TextSize - 2f;
                default:
                    throw new ArgumentException($"Unknown vertical alignment: '{textVerticalAlignment}'");
            }
        }

        public static float GetHorizontalOffset(this SKPaint paint, string text)
        {
            // Null or empty text measures as 0. The switch reads the paint's own TextAlign: Right
            // shifts by the full width and Center by half of it.
            var width = string.IsNullOrEmpty(text) ? 0 : paint.MeasureLocalizedText(text);
            switch (paint.TextAlign)
            {
                case SKTextAlign.Left:
                    return 0f;
                case SKTextAlign.Right:
                    return -width;
                case SKTextAlign.Center:
                    return -width / 2;
                default:
                    throw new ArgumentException($"Unknown horizontal alignment: '{paint.TextAlign}'");
            }
        }

        public static float MeasureMaxText(this SKPaint paint, IEnumerable<string> texts)
        {
            // Null or empty entries count as 0. An empty sequence makes Max throw
            // InvalidOperationException.
            return texts.Max(n => string.IsNullOrEmpty(n) ? 0 : paint.MeasureLocalizedText(n));
        }
    }
}
