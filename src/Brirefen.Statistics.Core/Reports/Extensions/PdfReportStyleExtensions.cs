using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Core.Contract.Extensions;

namespace Brirefen.Statistics.Core.Reports.Extensions
{
    public static class PdfReportStyleExtensions
    {
        public static SKRectI GetMaxChartSize(this IPdfReportStyle style, PdfData pdfData, int startWithOffset, int endWithOffset)
        {
            var width = pdfData.CurrentPageWidth - style.MarginLeft - style.MarginRight;

            var height = endWithOffset - startWithOffset;

            return new SKRectI(0, 0, width, height);
        }

        public static float GetTableWidth(this IPdfReportStyle style, float[] columnWidths)
        {
            return columnWidths.Sum() + (columnWidths.Length * (2 * style.TablePadding + style.TableLineThickness));
        }

        public static int GetTableHeight(this IPdfReportStyle style, ChartTable chartTable)
        {
            var rows = chartTable.Rows.Count + 1; //Header is singe row as well

            var cellHeight = style.GetTableRowHeight();

            return rows * cellHeight;
        }

        /// <summary>
        /// Must equal the row step that DrawTableGrid and DrawTableRow use, or the page counts
        /// drift from what is actually drawn.
        /// </summary>
        public static int GetTableRowHeight(this IPdfReportStyle style)
        {
            return style.NormalText + 2 * style.TablePadding + style.TableLineThickness;
        }

        /// <summary>
        /// Reserves one row for the table header. Example: height 500, row height 20 gives
        /// floor(480 / 20) = 24 data rows. The result is negative when the height is below one row.
        /// </summary>
        public static int GetMaxRowsPerPage(this IPdfReportStyle style, int maxContentHeight)
        {
            var rowHeight = Convert.ToDouble(style.GetTableRowHeight());

            return Convert.ToInt32(Math.Floor((Convert.ToDouble(maxContentHeight) - rowHeight) / rowHeight));
        }

        public static int GetNumberOfRequiredPages(this IPdfReportStyle style, IEnumerable<ChartData> chartDataList,
            Contract.Domain.ReportConfig config, int contentHeightWithTitle, int contentHeightWithoutTitle)
        {
            //Beware: Must match implementation in PdfReport.RenderReport
            //contentHeightWithTitle - parameter must say same as it gets passed to PdfReport.RenderReport

            if (config.ShowChartsInsteadOfTables)
            {
                return chartDataList.Count();
            }

            var numberOfRequiredPages = 0;

            var maxRowsPerPage = style.GetMaxRowsPerPage(contentHeightWithTitle);

            var maxRowsPerFollowingPage = style.GetMaxRowsPerPage(contentHeightWithoutTitle);

            foreach (var chartData in chartDataList)
            {
                // Tables without rows are skipped, matching the render loop, which starts no page
                // for them.
                foreach (var chartTable in chartData.ChartTables.Where(c => c.Rows.Any()))
                {
                    var rowsAfterFirstPage = chartTable.Rows.Count;

                    rowsAfterFirstPage -= maxRowsPerPage; //We reserve the remaining space of the page for the title

                    numberOfRequiredPages++;

                    if (rowsAfterFirstPage > 0)
                    {
                        // Example: 60 rows, 24 on the first page and 30 on each following page
                        // gives 1 + ceil(36 / 30) = 3 pages.
                        numberOfRequiredPages += Convert.ToInt32(Math.Ceiling(rowsAfterFirstPage / Convert.ToDouble(maxRowsPerFollowingPage)));
                    }
                }
            }

            return numberOfRequiredPages;
        }

        public static int GetNumberOfRequiredPages(this IPdfReportStyle style, InteractiveTableData interactiveTableData,
           int contentHeightWithTitle, int contentHeightWithoutTitle)
        {
            //Beware: Must match implementation in IteractiveTablePdfReport.RenderReport
            //contentHeightWithTitle - parameter must say same as it gets passed to PdfReport.RenderReport

            var numberOfRequiredPages = 1; //The very first page is for the title itself

            var maxRowsOnFirstPage = style.GetMaxRowsPerPage(contentHeightWithTitle);

            var maxRowsPerFollowingPage = style.GetMaxRowsPerPage(contentHeightWithoutTitle);


            var groupLengths = interactiveTableData.Groups.Where(c => c.IsVisible).Select(c => c.Characteristics.Count + 1); //Group header uses a row itself

            var leftRows = maxRowsOnFirstPage - 1; //We use the first row for the title itself

            foreach (var groupLength in groupLengths)
            {
                if (groupLength <= leftRows)
                {//We can fit this group on the current page
                    leftRows = leftRows - groupLength;
                }
                else
                {//We need a new page for the group
                    numberOfRequiredPages++;
                    // A group longer than a whole page is still counted as one page. leftRows then
                    // goes negative, so the next group always starts a new page.
                    leftRows = maxRowsPerFollowingPage - groupLength;
                }
            }


            return numberOfRequiredPages;
        }
    }
}
