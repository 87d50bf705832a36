/*
 * Builds the SkiaSharp paints for report text and table backgrounds. Text sizes come from the
 * report style and typefaces come from the font provider. The constructor checks both arguments,
 * stores the provider and then creates each paint once. The two CreateFontPaint overloads differ
 * only in whether a color is passed, and the shorter one uses black. Text paints are antialiased,
 * while background paints only fill. Each instance creates its own paints and exposes them
 * read-only.
 */
using Brirefen.Statistics.Helpers;
using SkiaSharp;

namespace Brirefen.Statistics.Core.Reports
{
    internal class PdfStyleDefinitions
    {
        public SKPaint HeaderNormalPaint { get; }
        public SKPaint HeaderItalicPaint { get; }
        public SKPaint HeaderVersionAndDatePaint { get; }

        public SKPaint PageNumberPaint { get; }

        public SKPaint LegalNormalPaint { get; }
        public SKPaint LegalItalicPaint { get; }
        public SKPaint LegalLinkPaint { get; }

        public SKPaint TitlePaint { get; }
        public SKPaint TitleItalicPaint { get; }
        public SKPaint ProvisionalInfoPaint { get; }

        public SKPaint TableTextPaint { get; }
        public SKPaint TableTextBoldPaint { get; }
        public SKPaint TableHeaderTextPaint { get; }
        public SKPaint TableHeaderTextItalicPaint { get; }
        public SKPaint TableRowHeaderBackgroundPaint { get; }
        public SKPaint TableRowAlternateBackgroundPaint { get; }

        public SKPaint InteractiveTableLegendPaint { get; }

        public SKPaint ChartCharacteristicPaint { get; }

        private readonly IPdfReportFontProvider pdfReportFontProvider;

        public PdfStyleDefinitions(IPdfReportStyle pdfReportStyle, IPdfReportFontProvider pdfReportFontProvider)
        {
            Guard.ArgumentNotNull(pdfReportStyle, nameof(pdfReportStyle));
            Guard.ArgumentNotNull(pdfReportFontProvider, nameof(pdfReportFontProvider));
            // This must come before the paints are created, because every CreateFontPaint call
            // reads this field to get its typeface.
            this.pdfReportFontProvider = pdfReportFontProvider;

            // Header text uses the normal size in bold, upright on this line and italic on the
            // next.
            HeaderNormalPaint = CreateFontPaint(pdfReportStyle.NormalText, SKFontStyleWeight.Bold);
            HeaderItalicPaint = CreateFontPaint(pdfReportStyle.NormalText,   SKFontStyleWeight.Bold, SKFontStyleSlant.Italic);
            HeaderVersionAndDatePaint = CreateFontPaint(pdfReportStyle.SmallText);
            PageNumberPaint = CreateFontPaint(pdfReportStyle.NormalText);

            LegalNormalPaint = CreateFontPaint(pdfReportStyle.SmallText);
            LegalItalicPaint = CreateFontPaint(pdfReportStyle.SmallText,wheight: SKFontStyleWeight.Normal, slant: SKFontStyleSlant.Italic);
            // This uses the colored overload, so link text is blue but otherwise normal weight and
            // upright.
            LegalLinkPaint = CreateFontPaint(pdfReportStyle.SmallText, SKColors.Blue);

            TitlePaint = CreateFontPaint(pdfReportStyle.LargeText, wheight: SKFontStyleWeight.Normal);
            TitleItalicPaint = CreateFontPaint(pdfReportStyle.LargeText, wheight: SKFontStyleWeight.Normal, slant: SKFontStyleSlant.Italic);
            ProvisionalInfoPaint = CreateFontPaint(pdfReportStyle.NormalText, wheight: SKFontStyleWeight.Normal);
            
            InteractiveTableLegendPaint = CreateFontPaint(pdfReportStyle.NormalText, wheight: SKFontStyleWeight.Normal);

            // Bold at the extra large size, the largest text size in the style.
            ChartCharacteristicPaint = CreateFontPaint(pdfReportStyle.ExtraLargeText,wheight: SKFontStyleWeight.Bold);

            TableTextPaint = CreateFontPaint(pdfReportStyle.NormalText);
            TableTextBoldPaint = CreateFontPaint(pdfReportStyle.NormalText, wheight: SKFontStyleWeight.Bold);
            // Header cell text is white and bold; this line and the next are the only white
            // paints.
            TableHeaderTextPaint = CreateFontPaint(pdfReportStyle.NormalText,  SKColors.White, SKFontStyleWeight.Bold);
            TableHeaderTextItalicPaint = CreateFontPaint(pdfReportStyle.NormalText, SKColors.White, weight: SKFontStyleWeight.Bold, slant: SKFontStyleSlant.Italic);
            // Fill-only paints with no typeface, used for row backgrounds in gray and light gray.
            TableRowHeaderBackgroundPaint = CreateBackgroundPaint(SKColors.Gray);
            TableRowAlternateBackgroundPaint = CreateBackgroundPaint(SKColors.LightGray);
        }

        private static SKPaint CreateBackgroundPaint(SKColor color)
        {
            return new SKPaint
            {
                Color = color,
                Style = SKPaintStyle.Fill,
            };
        }

        /// <summary>
        /// Black-text overload. Named arguments must use its parameter name wheight, as the calls
        /// above do, while the colored overload calls it weight.
        /// </summary>
        private SKPaint CreateFontPaint(int textSize,
           SKFontStyleWeight wheight = SKFontStyleWeight.Normal,
           SKFontStyleSlant slant = SKFontStyleSlant.Upright)
        {
            return CreateFontPaint(textSize, SKColors.Black, wheight, slant);
        }

        private SKPaint CreateFontPaint(int textSize, SKColor color,
            SKFontStyleWeight weight = SKFontStyleWeight.Normal,
            SKFontStyleSlant slant = SKFontStyleSlant.Upright)
        {
            // With PdfReportFontProvider, only Normal or Bold with Upright or Italic resolve; any
            // other pair fails in that lookup.
            var typeface = pdfReportFontProvider.GetFont(weight, slant);

            return new SKPaint
            {
                IsAntialias = true,
                TextSize = textSize,
                Color = color,
                Typeface = typeface
            };
        }
    }
}
