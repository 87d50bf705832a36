using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using JetBrains.Annotations;

using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.Interfaces;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.Views;

using Xamarin.Forms.Internals;

using IMetrics = Brirefen.Statistics.Core.Contract.Required.IMetrics;

namespace Brirefen.Statistics.Mobile.Services
{
    /// <summary>
    /// Builds PDF reports away from the calling thread and opens them in a PDF viewer on the UI
    /// thread.
    /// </summary>
    public class ReportUiService : IReportUiService
    {
        /// <summary>
        /// The <see cref="IMetrics"/>.
        /// </summary>
        private readonly IMetrics metrics;

        /// <summary>
        /// The <see cref="IReportService"/>.
        /// </summary>
        private readonly IReportService reportService;

        /// <summary>
        /// THE <see cref="IPdfViewer"/>.
        /// </summary>
        private readonly IPdfViewer pdfViewer;

        /// <summary>
        /// The <see cref="IUserDialogService" />.
        /// </summary>
        private readonly IUserDialogService userDialogService;

        /// <summary>
        /// The <see cref="ITranslationProvider" />.
        /// </summary>
        private readonly ITranslationProvider translationProvider;

        /// <summary>
        /// The <see cref="ILogger"/>.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUiService"/> class.
        /// </summary>
        /// <param name="metrics">
        /// The <see cref="IMetrics"/>
        /// </param>
        /// <param name="reportService">
        /// The <see cref="IReportService"/>
        /// </param>
        /// <param name="pdfViewer">
        /// The <see cref="IPdfViewer"/>
        /// </param>
        /// <param name="userDialogService">
        /// The <see cref="IUserDialogService"/>
        /// </param>
        /// <param name="translationProvider">
        /// The <see cref="ITranslationProvider"/>
        /// </param>
        /// <param name="loggerFactory">
        /// The <see cref="ILoggerFactory"/>
        /// </param>
        public ReportUiService(
            IMetrics metrics,
            IReportService reportService,
            IPdfViewer pdfViewer,
            IUserDialogService userDialogService,
            ITranslationProvider translationProvider,
            ILoggerFactory loggerFactory)
        {
            // Every dependency is checked here, so the members below never test them for null.
            Guard.ArgumentNotNull(metrics, nameof(metrics));
            Guard.ArgumentNotNull(reportService, nameof(reportService));
            Guard.ArgumentNotNull(pdfViewer, nameof(pdfViewer));
            Guard.ArgumentNotNull(userDialogService, nameof(userDialogService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.metrics = metrics;
            this.reportService = reportService;
            this.pdfViewer = pdfViewer;
            this.userDialogService = userDialogService;
            this.translationProvider = translationProvider;
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// Creates a PDF report from the specified chart view models and shows it.
        /// </summary>
        /// <param name="chartViewModels">The chart view models.</param>
        /// <param name="showChartInsteadOfTable">if set to <c>true</c> [show chart instead of table].</param>
        /// <returns>The task object.</returns>
        public async Task CreateAndShowReportAsync(
            IEnumerable<ChartViewModel> chartViewModels,
            bool showChartInsteadOfTable)
        {
            Guard.ArgumentNotNull(chartViewModels, nameof(chartViewModels));

            // The chart-or-table choice applies to every statistic in the report, not to each one
            // separately.
            var reportConfig = new ReportConfig { ShowChartsInsteadOfTables = showChartInsteadOfTable };

            // Adds one statistic entry per view model, in enumeration order. An empty sequence
            // still produces a report request with no statistics.
            foreach (var viewModel in chartViewModels)
            {
                var statistic = new ReportStatisticConfig
                {
                    StatisticId = viewModel.StatisticIdentifier,
                    ChartData = viewModel.ChartData
                };

                reportConfig.Statistics.Add(statistic);
            }

            // Task.Run moves report generation to the thread pool so synchronous work inside the
            // report service does not block a UI caller. After ConfigureAwait(false) the code may
            // continue off the UI thread, which is why ShowReportAsync marshals back.
            var reportPath = await Task.Run(() => this.CreateReportAsync(reportConfig)).ConfigureAwait(false);
            await ShowReportAsync(reportPath).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates the and shows the interactive table report asynchronously.
        /// </summary>
        /// <param name="interactiveTableData">
        /// The interactive table data.
        /// </param>
        /// <returns>
        /// Returns a task.
        /// </returns>
        public async Task CreateAndShowInteractiveTableReportAsync(InteractiveTableData interactiveTableData)
        {
            Guard.ArgumentNotNull(interactiveTableData, nameof(interactiveTableData));

            // Same threading pattern as the chart report: generate on the thread pool, then show
            // through the UI-thread path.
            var reportPath = await Task.Run(() => this.CreateInteractiveTableReport(interactiveTableData)).ConfigureAwait(false);
            await this.ShowReportAsync(reportPath).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates the chart report.
        /// </summary>
        /// <param name="reportConfig">The report configuration.</param>
        /// <returns>
        /// Returns the report path.
        /// </returns>
        private async Task<string> CreateReportAsync(ReportConfig reportConfig)
        {
            // The timing covers only the report service call, not building the config or showing
            // the PDF.
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var reportPath = await this.reportService.CreateReportAsync(reportConfig).ConfigureAwait(false);
            stopwatch.Stop();

            this.logger.Info($"Creating the chart/table PDF took '{stopwatch.ElapsedMilliseconds}'ms.");

            return reportPath;
        }

        /// <summary>
        /// Creates the interactive table report.
        /// </summary>
        /// <param name="interactiveTableData">The interactive table data.</param>
        /// <returns>
        /// Returns the report path.
        /// </returns>
        private async Task<string> CreateInteractiveTableReport(InteractiveTableData interactiveTableData)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var reportPath = await this.reportService.CreateInteractiveTableReportAsync(interactiveTableData).ConfigureAwait(false);

            this.logger.Info($"Creating the interactive table PDF took '{stopwatch.ElapsedMilliseconds}'ms.");

            return reportPath;
        }

        /// <summary>
        /// Shows the report asynchronously.
        /// </summary>
        /// <param name="reportPath">
        /// The report path.
        /// </param>
        /// <returns>
        /// Returns the task.
        /// </returns>
        private async Task ShowReportAsync(string reportPath)
        {
            // A null or empty path shows nothing, tracks no metric and tells the user nothing.
            if (!string.IsNullOrEmpty(reportPath))
            {
                // Tracked before the viewer is tried, so the event counts even when no viewer can
                // open the file.
                this.metrics.TrackShowReportEvent();

                // The viewer and the alert must run on the UI thread, because the caller may be
                // continuing on a thread-pool thread here.
                await ThreadHelper.InvokeOnUiThread(async () =>
                    {
                        // False means the PDF could not be shown, and the user gets a translated
                        // alert instead.
                        if (!await this.pdfViewer.ShowPdfAsync(reportPath).ConfigureAwait(false))
                        {
                            await this.userDialogService.AlertAsync(this.translationProvider.GetApplicationTranslation("Report_NoPdfViewerFound"))
                               .ConfigureAwait(false);
                        }
                    })
                    .ConfigureAwait(false);
            }
        }
    }
}
