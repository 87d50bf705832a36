/*
 * Builds the PDF reports through the injected report writer and returns the path of the written
 * file. That path is the database directory joined with one of two fixed names, so the two kinds
 * of report never overwrite each other, but repeated calls of the same kind write to the same
 * path.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Reports;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// Writes the PDF reports into the app's folder; each report replaces the one before. A statistic given without its
    /// chart data (a chart not yet shown) gets it as the chart page loads it.
    /// </summary>
    public class ReportService : IReportService
    {
        /// <summary>
        /// Fixed name, so the returned path is the same on every call.
        /// </summary>
        private const string ReportFileName = "Report.pdf";
        private const string InteractiveTableReportFileName = "InteractiveTableReport.pdf";

        private readonly IPdfReport pdfReport;
        private readonly IDatabaseDirectoryProvider databaseDirectoryProvider;
        private readonly IChartProvider chartProvider;

        public ReportService(IPdfReport pdfReport, IDatabaseDirectoryProvider databaseDirectoryProvider, IChartProvider chartProvider)
        {
            Guard.ArgumentNotNull(pdfReport, nameof(pdfReport));
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));
            Guard.ArgumentNotNull(chartProvider, nameof(chartProvider));

            this.pdfReport = pdfReport;
            this.databaseDirectoryProvider = databaseDirectoryProvider;
            this.chartProvider = chartProvider;
        }

        public async Task<string> CreateReportAsync(ReportConfig reportConfig)
        {
            Guard.ArgumentNotNull(reportConfig, nameof(reportConfig));

            // Charts are fetched one after another, each with a default ChartDataConfig, and
            // stored on the caller's statistic objects. Passing the same config again therefore
            // skips the fetch for those statistics.
            foreach (var statistic in reportConfig.Statistics.Where(s => s.ChartData == null))
            {
                statistic.ChartData = await this.chartProvider.GetChartDataAsync(statistic.StatisticId, new ChartDataConfig()).ConfigureAwait(false);
            }

            var path = this.GetPath(ReportFileName);
            // The writer gets the config only after every statistic has chart data.
            await this.pdfReport.CreateReportAsync(path, reportConfig).ConfigureAwait(false);
            return path;
        }

        /// <summary>
        /// Unlike CreateReportAsync, this method does no guard or preparation; the data goes to the
        /// writer as given.
        /// </summary>
        public async Task<string> CreateInteractiveTableReportAsync(InteractiveTableData interactiveTableData)
        {
            var path = this.GetPath(InteractiveTableReportFileName);
            await this.pdfReport.CreateInteractiveTableReport(path, interactiveTableData).ConfigureAwait(false);
            return path;
        }

        /// <summary>
        /// Path.Combine inserts the platform's separator between the directory and the file name.
        /// </summary>
        private string GetPath(string fileName)
        {
            return Path.Combine(this.databaseDirectoryProvider.GetDatabaseDirectoryPath(), fileName);
        }
    }
}
