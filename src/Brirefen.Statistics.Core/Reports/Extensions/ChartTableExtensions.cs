/*
 * Splits the usable width of a chart table among its columns after removing the space taken by
 * each column's padding and lines. If the first column holds only numbers, all columns get equal
 * widths; otherwise the first column gets three shares and each other column gets one.
 */
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Extensions;

namespace Brirefen.Statistics.Core.Reports.Extensions
{
    public static class ChartTableExtensions
    {
        public static float[] GetColumnWidthsAvailableSpaceAligned(this ChartTable chartTable, int availableContentWidth, int padding, int lineThickness)
        {
            var columnCount = chartTable.Header.Columns.Count;
            var columnWidths = new float[columnCount];


            //We still have to accont for the table border
            var tableBorderWidth = columnCount * (lineThickness  + (2 * padding)) + lineThickness;

            availableContentWidth = availableContentWidth - tableBorderWidth;

            //see PDF-213
            var firstColumnContainsNumbers = chartTable.FirstColumnContainsOnlyNumbers();

            float firstColumnWidth;
            float otherColumnsWidth;
            if (firstColumnContainsNumbers)
            {
                var columnWidth = availableContentWidth / columnCount;
                firstColumnWidth = columnWidth;
                otherColumnsWidth = columnWidth;
            }
            else
            {
                // This is integer division, so with 675 and four columns one share is 675 / 6 =
                // 112. The first column gets 336 and the others get 112 each, and the truncated
                // remainder of 3 is left unused.
                var columnWidth = availableContentWidth / (columnCount + 2);
                firstColumnWidth = 3 * columnWidth;
                otherColumnsWidth = columnWidth;
            }


            for(var i=0; i < columnCount; i++)
            {
                if (i == 0)
                {
                    columnWidths[i] = firstColumnWidth;
                }
                else
                {
                    columnWidths[i] = otherColumnsWidth;
                }
            }

            return columnWidths;
        }
    }
}
