using System;
using Brirefen.Statistics.Core.Reports.Extensions;

namespace Brirefen.Statistics.Core.Reports
{
    /// <summary>
    /// Contains the y values for the PDFs and all its elements depending on the style
    /// </summary>
    internal class PdfPositioning
    {
        /// <summary>
        /// Vertical gap between the two header rows. With HeaderMarginTop 30 and header text size
        /// 10, HeaderTextY is 40 and HeaderVersionAndDateY is 60.
        /// </summary>
        private const int MarginBetweenHeaderTextAndDateText = 20;

        private readonly IPdfReportStyle style;

        /// <summary>
        /// Text sizes on the paints are floats. HeaderTextY rounds them with Convert.ToInt32, while
        /// HeaderEndY and TitleHeight truncate them with an int cast.
        /// </summary>
        private readonly PdfStyleDefinitions pdfStyleDefinitions;

        /// <summary>
        /// Only the page size is fixed here. Every y value below is recomputed on each read from
        /// the style and the paint sizes, so later changes to those are picked up. Y grows
        /// downward: header values count from the top, footer values count up from PageHeight.
        /// </summary>
        public PdfPositioning(IPdfReportStyle style,
            PdfStyleDefinitions pdfStyleDefinitions,
            bool isLandscape)
        {
            this.style = style;
            this.pdfStyleDefinitions = pdfStyleDefinitions;

            // Landscape swaps the style's dimensions. A 595 x 842 style becomes 842 wide and 595
            // high.
            this.PageWidth = isLandscape ? this.style.PageHeight : this.style.PageWidth;
            // Footer example: PageHeight 842 and FooterMarginBottom 20 give FooterEndY 822.
            // NormalText 10 gives FooterStartY 812, and ContentOffset 10 gives ContentEndY 802.
            // None of the available heights is clamped, so they go negative when the margins
            // exceed the page.
            this.PageHeight = isLandscape ? this.style.PageWidth : this.style.PageHeight;
        }

        /// <summary>
        /// Gets the page width
        /// </summary>
        public int PageWidth { get; }

        /// <summary>
        /// Gets the page height
        /// </summary>
        public int PageHeight { get; }

        /// <summary>
        /// Gets the y value where the logo image starts, depends only on the margin
        /// </summary>
        public int LogoStartY => this.style.HeaderMarginTop;

        /// <summary>
        /// Gets the y value where the first header row is written, depends on the LogoStartY 
        /// and the height of the text size
        /// </summary>
        public int HeaderTextY => this.style.HeaderMarginTop + Convert.ToInt32(this.pdfStyleDefinitions.HeaderVersionAndDatePaint.TextSize);

        /// <summary>
        /// Gets the y value where the second header row is written, depends on the HeaderTextY
        /// </summary>
        public int HeaderVersionAndDateY => this.HeaderTextY + MarginBetweenHeaderTextAndDateText;

        /// <summary>
        /// Gets the y value where the header ends and the content starts, depends on the
        /// HeaderVersionAndDateY, the height of the text size and the margin between both header rows
        /// </summary>
        private int HeaderEndY => (int)(this.HeaderVersionAndDateY + (2 * this.pdfStyleDefinitions.HeaderVersionAndDatePaint.TextSize) + this.style.HeaderLineSpacing);

        /// <summary>
        /// Gets the y value where the content starts, depends on the HeaderEndY and the
        /// margin between header and content
        /// </summary>
        public int ContentStartY => this.HeaderEndY + this.style.ContentOffset;

        /// <summary>
        /// Gets the y value where the content ends and the footer starts, depends on the footer start,
        /// and the margin between content and footer
        /// </summary>
        public int ContentEndY => this.FooterStartY - this.style.ContentOffset;

        /// <summary>
        /// Gets the y value where the footer number row is written, depends on the FooterEndY
        /// </summary>
        public int PageNumberTextY => this.FooterEndY;

        /// <summary>
        /// Gets the y value where the footer starts, depends on the PageNumberTextY and the
        /// size of the normal text
        /// </summary>
        private int FooterStartY => this.PageNumberTextY - this.style.NormalText;

        /// <summary>
        /// Gets the y value where the footer ends, depends on the PageHeight and the size
        /// of the margin bottom for the footer
        /// </summary>
        private int FooterEndY => this.PageHeight - this.style.FooterMarginBottom;

        /// <summary>
        /// Gets the height that can be used for the content, but only if this content contains a title 
        /// e.g. the stackedChart, this depends on the ContentStartY and ContentEndY values and the
        /// TitleHeight
        /// </summary>
        public int AvailableContentHeightWithTitle => this.AvailableContentHeightWithoutTitle - this.TitleHeight;

        /// <summary>
        /// Gets the height that can be used for the content, but only if this content contains an usp diagram,
        /// and also the title, e.g. the stackedChart with usp selection, this depends on the ContentStartY 
        /// and ContentEndY values and the TitleHeight in addition to the SpaceForUspLegend
        /// </summary>
        public int AvailableContentHeightWithTitleAndUspLegend => this.AvailableContentHeightWithTitle - this.SpaceForUspLegend;

        /// <summary>
        /// Gets the height that can be used for the content, e.g. the StatisticTable,
        /// this depends on the ContentStartY and ContentEndY values
        /// </summary>
        public int AvailableContentHeightWithoutTitle => this.ContentEndY - this.ContentStartY;

        /// <summary>
        /// Gets the width that can be used for the content, e.g. a Chart or the StatisticTable, 
        /// this depends on the PageWidth and the margin left and right
        /// </summary>
        public int AvailableContentWidth => this.PageWidth - this.style.MarginLeft - this.style.MarginRight;

        /// <summary>
        /// Gets the height of a title, this combines the distance between all text lines 
        /// and the height of the text lines
        /// </summary>
        private int TitleHeight => (int)((4 * (this.pdfStyleDefinitions.TitlePaint.TextSize + this.style.TitleLineSpacing)) +
                                   this.pdfStyleDefinitions.ProvisionalInfoPaint.TextSize);

        /// <summary>
        /// Gets the height that is used by the usp selection for the chart, this depends on the height 
        /// of a table row
        /// </summary>
        private int SpaceForUspLegend => this.style.GetTableRowHeight();
    }
}
