/*
 * Backs the developer settings page: a password gate, four stored settings, a telemetry log mode,
 * deletion of statistics and a link to the log page. LoadDataAsync copies the API URLs, the
 * edition id and chart text scaling from the application settings into editable properties. When
 * the page is left, each value is compared with the stored one and only differing values are
 * written back. The log mode is not cached; it is read from and written to the developer service
 * directly.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Core.Contract.Services;
    using Brirefen.Statistics.Core.Contract.Settings;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Extensions;
    using Brirefen.Statistics.Mobile.Services;
    using Prism.Navigation;

    /// <summary>
    /// The developer settings (API URLs, statistics edition, chart text scaling, telemetry), unlocked by a password;
    /// edited values are stored when the page is left.
    /// </summary>
    public class DeveloperPageViewModel : ViewModelBase
    {
        /// <summary>The password that unlocks the developer settings.</summary>
        private const string UnlockPassword = "BrirefenDeveloper";

        private readonly IApplicationSettings applicationSettings;
        private readonly IDeveloperService developerService;
        private bool isUnlocked;
        private string password;
        private string statisticsApiUrl;
        private string servicesApiUrl;
        private string statisticsEditionId;
        private bool scaleChartText;

        public DeveloperPageViewModel(INavigationService navigationService, IUserDialogService userDialogService, IIconService iconService, IMetrics metrics, ILoggerFactory loggerFactory, IViewModeService viewModeService, IApplicationSettings applicationSettings, IDeveloperService developerService)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));
            Guard.ArgumentNotNull(developerService, nameof(developerService));

            this.applicationSettings = applicationSettings;
            this.developerService = developerService;

            this.UnlockCommand = new AsyncCommand(() => this.Unlock());
            this.DeleteStatisticsCommand = new AsyncCommand(this.developerService.DeleteStatisticsAsync, this);
            this.NavigateToLogCommand = new AsyncCommand(this.NavigateToLogAsync);
            // Busy from construction, so the page starts in the busy state until the first load
            // ends.
            this.IsBusy = true;
        }

        public IAsyncCommand UnlockCommand { get; }

        public IAsyncCommand DeleteStatisticsCommand { get; }

        public IAsyncCommand NavigateToLogCommand { get; }

        public bool IsUnlocked
        {
            get => this.isUnlocked;
            private set
            {
                // IsLocked is computed, so its change must be raised by hand whenever IsUnlocked
                // really changes.
                if (this.SetProperty(ref this.isUnlocked, value))
                {
                    this.RaisePropertyChanged(nameof(this.IsLocked));
                }
            }
        }

        public bool IsLocked => !this.IsUnlocked;

        public string Password
        {
            get => this.password;
            set => this.SetProperty(ref this.password, value);
        }

        public string StatisticsApiUrl
        {
            get => this.statisticsApiUrl;
            set => this.SetProperty(ref this.statisticsApiUrl, value);
        }

        public string ServicesApiUrl
        {
            get => this.servicesApiUrl;
            set => this.SetProperty(ref this.servicesApiUrl, value);
        }

        public string StatisticsEditionId
        {
            get => this.statisticsEditionId;
            set => this.SetProperty(ref this.statisticsEditionId, value);
        }

        public bool ScaleChartText
        {
            get => this.scaleChartText;
            set => this.SetProperty(ref this.scaleChartText, value);
        }

        /// <summary>
        /// Every member of the enum, once each and in declared order, for selection on the page.
        /// </summary>
        public IList<ApplicationInsightsLogMode> ApplicationInsightsLogModes { get; } = Enum.GetValues(typeof(ApplicationInsightsLogMode)).Cast<ApplicationInsightsLogMode>().ToList();

        public ApplicationInsightsLogMode ApplicationInsightsLogMode
        {
            get => this.developerService.ApplicationInsightsLogMode;
            // There is no equality check: every set writes to the service and raises a change,
            // even for the mode already in effect.
            set
            {
                this.developerService.ApplicationInsightsLogMode = value;
                this.RaisePropertyChanged();
            }
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            this.IsBusy = true;

            // URLs are held as text for editing; a missing stored URL becomes null, not an empty
            // string.
            this.StatisticsApiUrl = (await this.applicationSettings.GetStatisticsApiUrlAsync().ConfigureAwait(false))?.ToString();
            this.ServicesApiUrl = (await this.applicationSettings.GetServicesApiUrlAsync().ConfigureAwait(false))?.ToString();
            this.StatisticsEditionId = await this.applicationSettings.GetStatisticsEditionIdAsync().ConfigureAwait(false);
            this.ScaleChartText = await this.applicationSettings.GetScaleChartTextAsync().ConfigureAwait(false);

            this.IsBusy = false;
        }

        /// <summary>
        /// async void because the overridden method returns void; navigation does not wait for the
        /// save to finish.
        /// </summary>
        public override async void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            await this.SaveChangedSettingsAsync().ConfigureAwait(false);
        }

        private void Unlock()
        {
            // Case-sensitive ordinal comparison; a wrong entry sets IsUnlocked back to false even
            // if the page was already unlocked.
            this.IsUnlocked = string.Equals(this.Password, UnlockPassword, StringComparison.Ordinal);
            // The entry is cleared after each attempt, whether it was right or wrong.
            this.Password = null;
        }

        private async Task SaveChangedSettingsAsync()
        {
            // Each setting is read again and compared, so unchanged values cause no write. URLs
            // are compared as strings, in the same form LoadDataAsync produced them.
            if (this.StatisticsApiUrl != (await this.applicationSettings.GetStatisticsApiUrlAsync().ConfigureAwait(false))?.ToString())
            {
                await this.applicationSettings.SetStatisticsApiUrlAsync(this.StatisticsApiUrl).ConfigureAwait(false);
            }

            if (this.ServicesApiUrl != (await this.applicationSettings.GetServicesApiUrlAsync().ConfigureAwait(false))?.ToString())
            {
                await this.applicationSettings.SetServicesApiUrlAsync(this.ServicesApiUrl).ConfigureAwait(false);
            }

            // The edition id and the scaling flag follow the same compare-then-write pattern,
            // without any conversion.
            if (this.StatisticsEditionId != await this.applicationSettings.GetStatisticsEditionIdAsync().ConfigureAwait(false))
            {
                await this.applicationSettings.SetStatisticsEditionIdAsync(this.StatisticsEditionId).ConfigureAwait(false);
            }

            if (this.ScaleChartText != await this.applicationSettings.GetScaleChartTextAsync().ConfigureAwait(false))
            {
                await this.applicationSettings.SetScaleChartTextAsync(this.ScaleChartText).ConfigureAwait(false);
            }
        }

        private async Task NavigateToLogAsync()
        {
            // Opens the page registered under the route name Log, without animation.
            await this.NavigationService.NavigateWithoutAnimationAsync("Log").ConfigureAwait(false);
        }
    }
}
