/*
 * Carries total and current page numbers, and the current page's width and height, for a PDF
 * report.
 */
namespace Brirefen.Statistics.Core.Reports
{
    public class PdfData
    {
        public int TotalPages { get; set; }

        public int CurrentPage { get; set; }

        public int CurrentPageWidth { get; set; }

        public int CurrentPageHeight { get; set; }
    }
}
