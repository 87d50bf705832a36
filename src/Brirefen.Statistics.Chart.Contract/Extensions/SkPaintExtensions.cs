/*
 * Measures and shortens text for an SKPaint whose typeface may lack some characters. Text counts
 * as displayable when the typeface's glyph lookup returns as many glyphs as the string has
 * characters. Otherwise, measuring falls back to per-character typefaces from GetTypeface, which
 * keeps the paint's own typeface where it fits and asks FontHelper for the rest.
 */
using System.Globalization;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Utils;

namespace Brirefen.Statistics.Chart.Contract.Extensions
{
    public static class SkPaintExtensions
    {

        /// <summary>
        /// Trims from the end until the text fits. The first pass swaps the last two characters for
        /// an ellipsis, and each later pass drops one more character before it: "abcdef" becomes
        /// "abcd…", then "abc…". It stops at one character even if that is still too wide.
        /// </summary>
        public static string ShortenText(this SKPaint paint, string text, float maxWidth)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            float textWidth = paint.MeasureLocalizedText(text);

            while (textWidth > maxWidth && text.Length > 1)
            {
                text = text.Substring(0, text.Length - 2) + "…";
                textWidth = paint.MeasureLocalizedText(text);
            }

            return text;
        }

        public static bool AllCharactersCanBeDisplayedWithCurrentTypeface(this SKPaint paint, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            // An IndexOutOfRangeException from the glyph lookup is reported as not displayable.
            try
            {
                return paint.Typeface.GetGlyphs(text, out ushort[] _) == text.Length;
            }
            catch (System.IndexOutOfRangeException)
            {
                return false;
            }
        }

        private static bool CharacterCanBeDisplayedWithCurrentTypeface(this SKPaint paint, char character)
        {
            string text = character.ToString(CultureInfo.CurrentCulture);
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            try
            {
                return paint.Typeface.GetGlyphs(text, out ushort[] _) == 1;
            }
            catch (System.IndexOutOfRangeException)
            {
                return false;
            }
        }

        public static float MeasureLocalizedText(this SKPaint paint, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            if (paint.AllCharactersCanBeDisplayedWithCurrentTypeface(text))
            {
                return paint.MeasureText(text);
            }

            // Slow path: each character is measured on a cloned paint with the typeface
            // GetTypeface picks for it, and the widths are summed. The caller's paint is left
            // unchanged.
            float textWidth = 0;
            SKPaint textSifeAdjustedClonedPaint = paint.Clone();
            foreach (char character in text)
            {
                textSifeAdjustedClonedPaint.Typeface = paint.GetTypeface(character);
                textWidth += textSifeAdjustedClonedPaint.MeasureText(character.ToString(CultureInfo.CurrentCulture));
            }

            return textWidth;
        }

        public static SKTypeface GetTypeface(this SKPaint paint, char character)
        {
            if (paint.CharacterCanBeDisplayedWithCurrentTypeface(character))
            {
                return paint.Typeface;
            }

            return FontHelper.GetValidTypeface(character);
        }
    }
}
