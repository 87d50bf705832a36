/*
 * Gives the five column widths of the interactive table as fixed shares of the available width,
 * each reduced by its padding and line.
 */
namespace Brirefen.Statistics.Core.Reports.Utils
{
    public static class InteractiveTableReportHelper
    {
        public static float[] GetColumnWidths(int availableContentWidth, int padding, int lineThickness)
        {
            var columnWidths = new float[5];

            columnWidths[0] = 0.15f * availableContentWidth; //Spinning mill -> name column
            columnWidths[1] = 0.55f * availableContentWidth;  //Characteristic -> name column
            columnWidths[2] = 0.125f * availableContentWidth; //My Mill -> median
            columnWidths[3] = 0.10f * availableContentWidth;  //My Mill -> number of tests
            columnWidths[4] = 0.075f * availableContentWidth; //expected USP          

            for (var i = 0; i < columnWidths.Length; i++)
            {
                columnWidths[i] = columnWidths[i].WithoutPaddingAndThickness(padding, lineThickness);
            }

            return columnWidths;
        }

        private static float WithoutPaddingAndThickness(this float width, int padding, int lineThickness)
        {
            return width - (2 * padding) - lineThickness;
        }
    }
}
