/*
 * Read-only integer metrics for laying out PDF report pages: page size, margins, text sizes, table
 * line and padding, line spacing and offsets, and logo and icon dimensions.
 */
namespace Brirefen.Statistics.Core.Reports
{
    public interface IPdfReportStyle
    {
        int PageWidth { get; }
        int PageHeight { get; }
        /// <summary>
        /// The horizontal margins are plain left and right, while the vertical ones are named for
        /// the header at the top and the footer at the bottom.
        /// </summary>
        int MarginLeft { get; }
        int HeaderMarginTop { get; }
        int MarginRight { get; }
        int FooterMarginBottom { get; }
        int NormalText { get; }
        int SmallText { get; }
        int LargeText { get; }
        int ExtraLargeText { get; }
        int TableLineThickness { get; }
        int TablePadding { get; }
        int ChartTitleOffset { get; }
        int ContentOffset { get; }
        int LegendLineSpacing { get; }
        int LegalLineSpacing { get; }
        int TitleLineSpacing { get; }
        int HeaderLineSpacing { get; }
        int CharacteristicVerticalOffset { get; }
        int CharacteristicHorizontalOffset { get; }
        int OffsetBetweenInteractiveTableLegendAndInteractiveTable { get; }
        int LogoWidth { get; }
        int LogoHeight { get; }
        int ProvisionalIconWidth { get; }
        int ProvisionalIconHeight { get; }
        int ProvisionalIconToTextOffset { get; }
    }
}
