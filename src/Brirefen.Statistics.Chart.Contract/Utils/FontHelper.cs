/*
 * Asks SkiaSharp's default font manager for a typeface matching a character; the SKPaint
 * extensions use it as their fallback.
 */
using SkiaSharp;

namespace Brirefen.Statistics.Chart.Contract.Utils
{
    public static class FontHelper
    {
      public static SKTypeface GetValidTypeface(char character) {
            return SKFontManager.Default.MatchCharacter(character);
        }
    }
}
