/*
 * Hands out a SkiaSharp typeface; a call with no arguments requests the normal upright weight and
 * slant.
 */
using SkiaSharp;

namespace Brirefen.Statistics.Core.Reports
{
    public interface IPdfReportFontProvider
    {
        SKTypeface GetFont(SKFontStyleWeight weight = SKFontStyleWeight.Normal, SKFontStyleSlant slant = SKFontStyleSlant.Upright);
    }
}
