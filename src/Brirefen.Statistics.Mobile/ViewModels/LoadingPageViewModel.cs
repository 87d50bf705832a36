/*
 * Runs the startup loading screen. It initializes local repositories, refreshes translations, then
 * initializes resources and checks for new statistics data side by side, and goes to the filter
 * overview once the metadata service reports all data available. Progress events from the core and
 * from the sync service are subscribed only for the length of each stage and turned into one
 * percentage string in ProgressText. The two parallel stages each store their latest progress
 * event in a field, and one shared method merges them. If the last-update service has no network,
 * loading stops early with IsBusy cleared, and ReloadCommand can run the whole sequence again.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Services;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class LoadingPageViewModel : ViewModelBase
    {
        private readonly IMobileCore mobileCore;
        private readonly ITranslationProvider translationProvider;
        private readonly IStatisticsDataSyncUiService statisticsDataSyncUiService;
        private readonly IDataSyncMetadataService dataSyncMetadataService;
        private readonly ILastUpdateService lastUpdateService;

        private string progressText;
        /// <summary>
        /// Translated captions read at the start of each stage; the progress handlers append a
        /// percentage to them, so each must be set before its matching event is subscribed.
        /// </summary>
        private string initializeRepositoriesDefaultText;
        private string downloadStatisticsDefaultText;
        /// <summary>
        /// Latest progress from resource initialization and from the statistics update; null until
        /// the first event of each, which tells UpdateDownloadStatisticsProgressText which sources
        /// to combine. They are never reset here, so on a reload the previous run's last values
        /// count until new events replace them.
        /// </summary>
        private ProgressEventArgs updateResourcesProgress;
        private ProgressEventArgs updateStatisticsProgress;

        public LoadingPageViewModel(
            ILoggerFactory loggerFactory,
            IMobileCore mobileCore,
            INavigationService navigationService,
            ITranslationProvider translationProvider,
            IUserDialogService userDialogService,
            IStatisticsDataSyncUiService statisticsDataSyncUiService,
            IDataSyncMetadataService dataSyncMetadataService,
            IIconService iconService,
            IMetrics metrics,
            IViewModeService viewModeService,
            ILastUpdateService lastUpdateService)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(mobileCore, nameof(mobileCore));
            Guard.ArgumentNotNull(navigationService, nameof(navigationService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(statisticsDataSyncUiService, nameof(statisticsDataSyncUiService));
            Guard.ArgumentNotNull(dataSyncMetadataService, nameof(dataSyncMetadataService));

            this.mobileCore = mobileCore;
            this.translationProvider = translationProvider;
            this.statisticsDataSyncUiService = statisticsDataSyncUiService;
            this.dataSyncMetadataService = dataSyncMetadataService;
            this.lastUpdateService = lastUpdateService;

            // The page is a startup gate: no back navigation, no title bar and no view-mode menu.
            // It is busy from construction, so the indicator shows before LoadDataAsync runs.
            CanGoBack = false;
            HasTitleBar = false;
            IsBusy = true;
            IsViewModeMenuVisible = false;

            // Reload repeats the full sequence as a non-first-time load with no navigation
            // parameters; it is the way to retry after the early return on a network failure.
            ReloadCommand = new AsyncCommand(() => LoadDataAsync(false, null));
        }

        public IAsyncCommand ReloadCommand { get; }

        public string ProgressText
        {
            get => progressText;
            private set => SetProperty(ref progressText, value);
        }

        /// <summary>
        /// Stages run in this order: repositories, translation cache, last-update service, then
        /// resources and statistics together. The duration is logged and sent to metrics only when
        /// the method reaches its end, so the network-failure return records none.
        /// </summary>
        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;

            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // The caption is read before the handler is attached, so every repository progress
            // event finds it set.
            initializeRepositoriesDefaultText = translationProvider.GetApplicationTranslation("Loading_InitializeRepositories");
            ProgressText = initializeRepositoriesDefaultText;

            // The handler is attached only around this await, so events from repository
            // initialization change the text only during that stage.
            mobileCore.RepositoryInitializationProgress += OnRepositoryInitializationProgress;
            await mobileCore.InitializeRepositoriesAsync().ConfigureAwait(false);
            mobileCore.RepositoryInitializationProgress -= OnRepositoryInitializationProgress;

            await translationProvider.RefreshCacheAsync().ConfigureAwait(false);

            // Read after the cache refresh above, so the caption comes from the refreshed
            // translations.
            downloadStatisticsDefaultText = translationProvider.GetApplicationTranslation("Loading_DownloadStatisticsData");
            ProgressText = downloadStatisticsDefaultText;

            // Attached before the last-update check, which is why the network-failure branch below
            // must detach it before returning.
            mobileCore.ResourceInitializationProgress += OnResourceInitializationProgress;
            
            try
            {
                await lastUpdateService.Initialize().ConfigureAwait(false);
            }
            catch (HttpRequestException)
            {
                Logger.Warning("Failed to initialize LastUpdateService, no connection to the internet.");
                mobileCore.ResourceInitializationProgress -= OnResourceInitializationProgress;
                IsBusy = false;
                return;
            }

            // Both tasks start before either is awaited, so resource initialization and the
            // statistics check run at the same time and both report into the progress fields.
            var initializeResourcesTask = mobileCore.InitializeResourcesAsync();
            var updateStatisticsTask = UpdateStatisticsAsync();

            await Task.WhenAll(new List<Task> { initializeResourcesTask, updateStatisticsTask }).ConfigureAwait(false);

            mobileCore.ResourceInitializationProgress -= OnResourceInitializationProgress;

            // Navigation happens only when all data is reported available; otherwise the page
            // stays here with IsBusy cleared and the reload command available.
            var isAllDataAvailable = await dataSyncMetadataService.IsAllDataAvailable().ConfigureAwait(false);

            if (isAllDataAvailable)
            {
                // The icon cache is refreshed before navigating, so the overview opens with it
                // already up to date.
                await IconService.RefreshCacheAsync().ConfigureAwait(false);
                await NavigationService.NavigateWithoutAnimationAsync("/Navigation/Level1FilterOverview").ConfigureAwait(false);
            }

            stopwatch.Stop();

            Logger.Info($"Loading all data took {stopwatch.ElapsedMilliseconds}ms.");
            Metrics.TrackSynchronisationDurationMetric(stopwatch.Elapsed);

            IsBusy = false;
        }

        private void OnRepositoryInitializationProgress(object sender, ProgressEventArgs eventArgs)
        {
            // Repository progress maps straight to the caption, e.g. PercentageDone 40 gives the
            // caption followed by " [40%]".
            var progressText = $"{initializeRepositoriesDefaultText} [{eventArgs.PercentageDone}%]";
            Logger.Debug(progressText);
            ProgressText = progressText;
        }

        private void OnResourceInitializationProgress(object sender, ProgressEventArgs eventArgs)
        {
            // Each of the two handlers only records its latest event and recomputes the shared
            // text.
            updateResourcesProgress = eventArgs;
            UpdateDownloadStatisticsProgressText();
        }

        private void OnStatisticsUpdateProgress(object sender, ProgressEventArgs eventArgs)
        {
            updateStatisticsProgress = eventArgs;
            UpdateDownloadStatisticsProgressText();
        }

        /// <summary>
        /// With only one source reported, its own PercentageDone is used. With both, the percentage
        /// is the total steps done over the total steps. Example: statistics 3 of 10 and resources
        /// 5 of 30 give 8/40 = 0.2, shown as 20%. The int cast truncates, so 1 of 3 shows 33%. With
        /// neither reported, the text shows 0%.
        /// </summary>
        private void UpdateDownloadStatisticsProgressText()
        {
            var percentageDone = 0;

            if (updateResourcesProgress != null && updateStatisticsProgress == null)
            {
                percentageDone = updateResourcesProgress.PercentageDone;
            }
            else if (updateStatisticsProgress != null && updateResourcesProgress == null)
            {
                percentageDone = updateStatisticsProgress.PercentageDone;
            }
            else if (updateResourcesProgress != null && updateStatisticsProgress != null)
            {
                var totalSteps = updateStatisticsProgress.TotalSteps + updateResourcesProgress.TotalSteps;
                percentageDone = (int)((double)(updateStatisticsProgress.StepsDone + updateResourcesProgress.StepsDone) / totalSteps * 100);
            }

            var text = $"{downloadStatisticsDefaultText} [{percentageDone}%]";

            Logger.Debug(text);
            ProgressText = text;
        }

        /// <summary>
        /// Keeps the sync progress handler attached for both the check and the optional update. A
        /// Stale result asks the user with translated texts and starts the update, which prompts
        /// for credentials, only if the user accepts. Any other state just detaches the handler.
        /// </summary>
        private async Task UpdateStatisticsAsync()
        {
            statisticsDataSyncUiService.UpdateProgress += OnStatisticsUpdateProgress;
            var updateState = await statisticsDataSyncUiService.CheckForUpdatedStatisticsDataAsync().ConfigureAwait(false);

            if (updateState == EStatisticsDataUpdateState.Stale)
            {
                var title = translationProvider.GetApplicationTranslation("Alert_UpdateAvailable_Title");
                var message = translationProvider.GetApplicationTranslation("Alert_UpdateAvailable_Message");
                var acceptText = translationProvider.GetApplicationTranslation("Alert_UpdateAvailable_Accept");
                var cancelText = translationProvider.GetApplicationTranslation("Alert_UpdateAvailable_Cancel");

                var confirmationResult = await UserDialogService.ConfirmAsync(message, title, acceptText, cancelText).ConfigureAwait(false);

                if (confirmationResult)
                {
                    await statisticsDataSyncUiService
                        .UpdateStatisticsDataWithAskingForUserCredentialsAsync()
                        .ConfigureAwait(false);
                }
            }

            statisticsDataSyncUiService.UpdateProgress -= OnStatisticsUpdateProgress;
        }
    }
}
