/*
 * Puts SKCanvas drawing behind the ISkCanvas interface so chart code can draw through it.
 * SkCanvasWrapper forwards each call unchanged except DrawText. DrawText goes through
 * DrawLocalizedText, which skips null or empty text and substitutes fallback typefaces per
 * character.
 */
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart.Contract.Wrappers
{
    public interface ISkCanvas
    {
        void DrawLine(float x0, float y0, float x1, float y1, SKPaint paint);
        void DrawText(string text, float x, float y, SKPaint paint);
        void DrawRect(SKRect rect, SKPaint paint);
        void DrawCircle(float cx, float cy, float radius, SKPaint paint);
    }
    public class SkCanvasWrapper : ISkCanvas
    {
        private readonly SKCanvas canvas;

        /// <summary>
        /// Internal, so code outside this assembly obtains a wrapper through
        /// SkCanvasExtensions.ToInterface.
        /// </summary>
        internal SkCanvasWrapper(SKCanvas canvas)
        {
            this.canvas = canvas;
            Guard.ArgumentNotNull(canvas, nameof(canvas));
        }

        public void DrawLine(float x0, float y0, float x1, float y1, SKPaint paint)
        {
            canvas.DrawLine(x0, y0,  x1, y1, paint);
        }

        public void DrawText(string text, float x, float y, SKPaint paint)
        {
            canvas.DrawLocalizedText(text, x, y, paint);
        }

        public void DrawRect(SKRect rect, SKPaint paint)
        {
            canvas.DrawRect(rect, paint);
        }

        public void DrawCircle(float cx, float cy, float radius, SKPaint paint)
        {
            canvas.DrawCircle(cx, cy, radius, paint);
        }
    }
}
