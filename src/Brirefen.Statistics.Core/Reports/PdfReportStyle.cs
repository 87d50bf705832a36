/*
 * Fixed layout values for PDF reports: page size, margins, text sizes, table line and padding,
 * spacings and offsets, and logo and icon sizes. Every property returns a constant.
 */
namespace Brirefen.Statistics.Core.Reports
{
    public class PdfReportStyle : IPdfReportStyle
    {
        /// <summary>
        /// With both 60-wide margins, 840 - 120 = 720 remains across the page.
        /// </summary>
        public int PageWidth => 840;

        public int PageHeight => 1188;

        public int MarginLeft => 60;

        public int MarginRight => 60;

        public int HeaderMarginTop => 40;

        public int FooterMarginBottom => 40;

        /// <summary>
        /// Table rows use this size: one row is 14 + 2 * 5 + 1 = 25 high once padding and line are
        /// added.
        /// </summary>
        public int NormalText => 14;

        public int SmallText => 12;

        public int LargeText => 16;

        public int ExtraLargeText => 45;

        public int TableLineThickness => 1;

        public int TablePadding => 5;

        public int ChartTitleOffset => 30;

        public int ContentOffset => 30;

        public int LegendLineSpacing => 5;

        public int LegalLineSpacing => 5;

        public int TitleLineSpacing => 5;

        public int HeaderLineSpacing => 5;

        public int CharacteristicVerticalOffset => 20;

        public int CharacteristicHorizontalOffset => 20;

        public int OffsetBetweenInteractiveTableLegendAndInteractiveTable => 20;

        public int LogoWidth => 130;

        public int LogoHeight => 46;

        public int ProvisionalIconWidth => 18;

        public int ProvisionalIconHeight => 18;

        public int ProvisionalIconToTextOffset => 5;

    }
}
