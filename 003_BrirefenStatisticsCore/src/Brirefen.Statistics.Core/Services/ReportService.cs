using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Reports;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// Writes the PDF reports into the app's folder; each report replaces the one before.
    /// </summary>
    public class ReportService : IReportService
    {
        private const string ReportFileName = "Report.pdf";
        private const string InteractiveTableReportFileName = "InteractiveTableReport.pdf";

        private readonly IPdfReport pdfReport;
        private readonly IDatabaseDirectoryProvider databaseDirectoryProvider;

        public ReportService(IPdfReport pdfReport, IDatabaseDirectoryProvider databaseDirectoryProvider)
        {
            Guard.ArgumentNotNull(pdfReport, nameof(pdfReport));
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));

            this.pdfReport = pdfReport;
            this.databaseDirectoryProvider = databaseDirectoryProvider;
        }

        public async Task<string> CreateReportAsync(ReportConfig reportConfig)
        {
            var path = this.GetPath(ReportFileName);
            await this.pdfReport.CreateReportAsync(path, reportConfig).ConfigureAwait(false);
            return path;
        }

        public async Task<string> CreateInteractiveTableReportAsync(InteractiveTableData interactiveTableData)
        {
            var path = this.GetPath(InteractiveTableReportFileName);
            await this.pdfReport.CreateInteractiveTableReport(path, interactiveTableData).ConfigureAwait(false);
            return path;
        }

        private string GetPath(string fileName)
        {
            return Path.Combine(this.databaseDirectoryProvider.GetDatabaseDirectoryPath(), fileName);
        }
    }
}
