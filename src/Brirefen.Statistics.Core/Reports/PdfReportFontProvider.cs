/*
 * Supplies report typefaces in two weights and two slants, loaded from font files embedded in this
 * assembly. The four-entry table is built on the first GetFont call and kept in a field for every
 * later call.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SkiaSharp;

namespace Brirefen.Statistics.Core.Reports
{
    public class PdfReportFontProvider : IPdfReportFontProvider
    {
        private IDictionary<SKFontStyleWeight, IDictionary<SKFontStyleSlant, SKTypeface>> fonts;

        /// <summary>
        /// Only Normal or Bold combined with Upright or Italic are keys. Any other weight or slant
        /// makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public SKTypeface GetFont(SKFontStyleWeight weight = SKFontStyleWeight.Normal, SKFontStyleSlant slant = SKFontStyleSlant.Upright)
        {
            return GetFonts()[weight][slant];
        }

        private IDictionary<SKFontStyleWeight, IDictionary<SKFontStyleSlant, SKTypeface>> GetFonts()
        {
            // All four fonts are loaded together the first time, even if only one is requested.
            return fonts ?? (fonts = new Dictionary<SKFontStyleWeight, IDictionary<SKFontStyleSlant, SKTypeface>>
           {
               {SKFontStyleWeight.Bold, new Dictionary<SKFontStyleSlant, SKTypeface>
               {
                   {SKFontStyleSlant.Upright, LoadFont("segoeuib")},
                   {SKFontStyleSlant.Italic, LoadFont("segoeuiz")},
               }},
               {SKFontStyleWeight.Normal, new Dictionary<SKFontStyleSlant, SKTypeface>
               {
                   {SKFontStyleSlant.Upright, LoadFont("segoeui")},
                   {SKFontStyleSlant.Italic, LoadFont("segoeuii")},
               }},
           });
        }

        private static SKTypeface LoadFont(string fontName)
        {
            string resourceName = $"Brirefen.Statistics.Core.Resources.Fonts.{fontName}.ttf";
            var resourceStream = typeof(PdfReportFontProvider).GetTypeInfo().Assembly
                .GetManifestResourceStream(resourceName);

            var stream = new MemoryStream();
            // If the resource is not found, the stream is null and nothing is copied, so the
            // typeface is made from an empty buffer.
            resourceStream?.CopyTo(stream);
            return SKTypeface.FromStream(new SKMemoryStream(stream.ToArray()));
        }
    }
}
