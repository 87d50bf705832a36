/*
 * Passes the search bar's text to the web view to find the next match, recording each search in
 * metrics first. The search bar command and the find-next button share one method. Its failures,
 * and exceptions the web view reports, are logged rather than thrown.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Mobile.Views
{
    public partial class FaqPage : BaseNavigationPage
    {
        private readonly ILogger logger;
        private readonly IMetrics metrics;

        public FaqPage(Logging.Contract.ILoggerFactory loggerFactory, Core.Contract.Required.IMetrics metrics)
        {
            logger = loggerFactory.CreateLogger(GetType());
            this.metrics = metrics;

            InitializeComponent();

            // The search bar's submit command and the button both call TryFindNext, so they behave
            // alike.
            SearchBar.SearchCommand = new AsyncCommand(() => TryFindNext());
            CustomWebView.RegisterException(OnException);
        }

        private async void FindNextButtonClicked(object sender, EventArgs e)
        {
            // TryFindNext catches its own exceptions, so none escape this async void handler.
            await TryFindNext().ConfigureAwait(false);
        }

        private async Task TryFindNext()
        {
            try
            {
                // The search is recorded before the web view is updated, so it still counts if
                // that update fails.
                metrics.TrackFaqSearchEvent(SearchBar.Text);
                await CustomWebView.UpdateSearchText(SearchBar.Text).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                logger.Exception(exc);
            }
        }

        private void OnException(Exception exception)
        {
            logger.Exception(exception);
        }
    }
}
