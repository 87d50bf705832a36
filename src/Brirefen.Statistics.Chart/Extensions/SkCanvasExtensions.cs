/*
 * Draws a stroked rectangle outline in the given colour, creating a new paint with the default
 * stroke width on each call.
 */
using SkiaSharp;

using Brirefen.Statistics.Chart.Contract.Wrappers;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class SkCanvasExtensions
    {
        public static void DrawBorder(this ISkCanvas canvas, float offsetX, float offsetY, float width, float height, SKColor color)
        {
            // Subtracting 1 keeps the outline inside width × height pixels from the offset; e.g.
            // width 100 at offset 0 gives a right edge of 99.
            var skRect = new SKRect(0 + offsetX, 0 + offsetY, width + offsetX - 1, height + offsetY - 1);
            DrawBorder(canvas, skRect, color);
        }

        public static void DrawBorder(this ISkCanvas canvas, SKRect rect, SKColor color)
        {
            var style = new SKPaint
                        {
                            Style = SKPaintStyle.Stroke,
                            Color = color
                        };
            canvas.DrawRect(rect, style);
        }
    }
}
