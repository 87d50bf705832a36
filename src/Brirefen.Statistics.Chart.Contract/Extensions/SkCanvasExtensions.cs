/*
 * Draws text on an SKCanvas so that characters the paint's typeface cannot show are drawn with a
 * fallback typeface. DrawLocalizedText splits the text into runs that share a typeface and draws
 * them left to right, moving x on by each run's measured width. The shrinking variant first lowers
 * the text size until MeasureLocalizedText reports a fit. ToInterface wraps a canvas in the
 * ISkCanvas adapter.
 */
using System.Globalization;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Wrappers;

namespace Brirefen.Statistics.Chart.Contract.Extensions
{
    public static class SkCanvasExtensions
    {
        public static ISkCanvas ToInterface(this SKCanvas canvas)
        {
            return new SkCanvasWrapper(canvas);
        }


        /// <summary>
        /// Works on a clone, so the caller's paint keeps its size. For example, text 120 wide at
        /// size 12 with maxWidth 100 is drawn at the first smaller whole-step size where it
        /// measures 100 or less.
        /// </summary>
        public static void DrawLocalizedTextWithDecreasingTextSize(this SKCanvas canvas, string text, float x, float y, SKPaint paint, float maxWidth)
        {
            var adjustedTextSizePaint = paint.Clone();

            while (adjustedTextSizePaint.MeasureLocalizedText(text) > maxWidth)
            {
                adjustedTextSizePaint.TextSize -= 1;
            }

            canvas.DrawLocalizedText(text, x, y, adjustedTextSizePaint);
        }

        public static void DrawLocalizedText(this SKCanvas canvas, string text, float x, float y, SKPaint paint)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (!paint.AllCharactersCanBeDisplayedWithCurrentTypeface(text))
            {
                // The clone carries the current run's typeface. lastTypeface starts as the paint's
                // own, so leading characters it can show join the first run without an early draw.
                SKPaint clonedPaint = paint.Clone();
                SKTypeface lastTypeface = paint.Typeface;
                string currentToDrawnString = string.Empty;
                foreach (char character in text)
                {
                    SKTypeface newTypeface = paint.GetTypeface(character);
                    // Typefaces are compared by reference. A change flushes the finished run at x
                    // and starts a new run with this character.
                    if (lastTypeface != newTypeface)
                    {
                        if (!string.IsNullOrEmpty(currentToDrawnString))
                        {
                            canvas.DrawText(currentToDrawnString, x, y, clonedPaint);
                            x +=
                                clonedPaint.
                                    MeasureLocalizedText(currentToDrawnString);
                        }

                        currentToDrawnString =
                            character.ToString(CultureInfo.CurrentCulture);
                        clonedPaint.Typeface = newTypeface;
                        lastTypeface = newTypeface;
                    }
                    else
                    {
                        currentToDrawnString += character.ToString();
                    }
                }

                if (!string.IsNullOrEmpty(currentToDrawnString))
                {
                    canvas.DrawText(currentToDrawnString, x, y, clonedPaint);
                }
            }
            else
            {
                canvas.DrawText(text, x, y, paint);
            }
        }
    }
}
