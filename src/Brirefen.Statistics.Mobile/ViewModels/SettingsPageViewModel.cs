/*
 * Backs a settings screen. On a New navigation it loads the user name, installed app version,
 * support mail address, statistics update state and data version. On every load it reloads the
 * language and default view type choices. Language and view type are both picked on a shared list
 * selector page: each selector command passes the current choices tagged with a property name, and
 * on back navigation HandleSelection reads that tag to store the picked item. A manual update
 * command disables itself while it runs and then refreshes the state text. The contact command
 * builds a support mail with version and timestamp details, or shows the address in an alert when
 * mail can't be sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using Plugin.Messaging;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.Services;
using Brirefen.Statistics.Mobile.Wrappers;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class SettingsPageViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Used only to check the update state; the manual update path checks and updates through
        /// statisticsDataSyncUiService instead.
        /// </summary>
        private readonly IStatisticsDataSyncService statisticsDataSyncService;
        private readonly IStatisticsDataSyncUiService statisticsDataSyncUiService;
        private readonly IUserSettingsService userSettingsService;
        private readonly ILanguageProvider languageProvider;
        private readonly ITranslationProvider translationProvider;
        private readonly IUserSessionService userSessionService;
        private readonly IEmailTask emailTask;
        private readonly ILatestVersion latestVersion;
        private readonly IDevice device;
        private readonly IStatisticsVersionProvider statisticVersionProvider;
        private readonly IAppConfigurationService appConfigurationService;
        /// <summary>
        /// Filled only on a New navigation in LoadDataAsync; while it is null or empty the contact
        /// mail command does nothing.
        /// </summary>
        private string supportMailAddress;

        public IAsyncCommand NavigateToUserSettingsCommand { get; }
        public IAsyncCommand NavigateToUnitSettingsCommand { get; }
        public IAsyncCommand NavigateToLicenseAgreementCommand { get; }
        public IAsyncCommand NavigateToPrivacyPolicyCommand { get; }
        public IAsyncCommand NavigateToFaqCommand { get; }
        public IAsyncCommand NavigateToBrirefenSampleProgramCommand { get; }
        public IAsyncCommand NavigateToEmailCommand { get; }
        public IAsyncCommand NavigateToDeveloperMenuCommand { get; }
        public IAsyncCommand NavigateToLanguageSelectorCommand { get; }
        public IAsyncCommand NavigateToDefaultViewTypeSelectorCommand { get; }
        public IAsyncCommand UpdateStatisticsDataCommand { get; }

        /// <summary>
        /// Set on every LoadDataAsync and read by the language selector command, so it stays null
        /// until the first load has completed.
        /// </summary>
        internal ICollection<TranslatedItem> Languages { get; private set; }

        private TranslatedItem selectedLanguage;
        public TranslatedItem SelectedLanguage
        {
            get => selectedLanguage;
            private set => SetProperty(ref selectedLanguage, value);
        }

        /// <summary>
        /// Rebuilt on every load with fresh translations; LoadDataAsync looks SelectedViewType up
        /// among its entries, and the view type selector lists them.
        /// </summary>
        internal IDictionary<EViewType, TranslatedItem> ViewTypes { get; private set; } 

        private KeyValuePair<EViewType, TranslatedItem> selectedViewType;
        public KeyValuePair<EViewType, TranslatedItem> SelectedViewType
        {
            get => selectedViewType;
            private set => SetProperty(ref selectedViewType, value);
        }

        /// <summary>
        /// Null before the first check and while a manual update runs; GetStatisticsUpdateStateText
        /// returns null for that case.
        /// </summary>
        private EStatisticsDataUpdateState? statisticsUpdateState;
        public EStatisticsDataUpdateState? StatisticsUpdateState
        {
            get => statisticsUpdateState;
            private set => SetProperty(ref statisticsUpdateState, value);
        }

        private string textStatisticsUpdateState;
        public string TextStatisticsUpdateState
        {
            get => textStatisticsUpdateState;
            private set => SetProperty(ref textStatisticsUpdateState, value);
        }

        private bool isUpdatingStatisticsData;
        public bool IsUpdatingStatisticsData
        {
            get => isUpdatingStatisticsData;
            private set => SetProperty(ref isUpdatingStatisticsData, value);
        }

        private Version editionRedVersion;
        public Version EditionRedVersion
        {
            get => editionRedVersion;
            private set => SetProperty(ref editionRedVersion, value);
        }

        private string userName;
        public string UserName
        {
            get => userName;
            private set => SetProperty(ref userName, value);
        }

        private string appVersion;
        public string AppVersion
        {
            get => appVersion;
            private set => SetProperty(ref appVersion, value);
        }

        private DeveloperMode developerMode;
        public DeveloperMode DeveloperMode
        {
            get => developerMode;
            private set => SetProperty(ref developerMode, value);
        }

        public SettingsPageViewModel(ILoggerFactory loggerFactory, INavigationService navigationService,
            IUserDialogService userDialogService, IStatisticsDataSyncService statisticsDataSyncService,
            IStatisticsDataSyncUiService statisticsDataSyncUiService, IUserSettingsService userSettingsService,
            ILanguageProvider languageProvider, ITranslationProvider translationProvider,
            IIconService iconService, IMetrics metrics, IUserSessionService userSessionService, IViewModeService viewModeService,
            IEmailTask emailTask, ILatestVersion latestVersion, IDevice device, IStatisticsVersionProvider statisticVersionProvider,
            IAppConfigurationService appConfigurationService)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(statisticsDataSyncService, nameof(statisticsDataSyncService));
            Guard.ArgumentNotNull(statisticsDataSyncUiService, nameof(statisticsDataSyncUiService));
            Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
            Guard.ArgumentNotNull(languageProvider, nameof(languageProvider));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(emailTask, nameof(emailTask));
            Guard.ArgumentNotNull(latestVersion, nameof(latestVersion));
            Guard.ArgumentNotNull(device, nameof(device));
            Guard.ArgumentNotNull(statisticVersionProvider, nameof(statisticVersionProvider));
            Guard.ArgumentNotNull(appConfigurationService, nameof(appConfigurationService));
            this.statisticsDataSyncService = statisticsDataSyncService;
            this.statisticsDataSyncUiService = statisticsDataSyncUiService;
            this.userSettingsService = userSettingsService;
            this.languageProvider = languageProvider;
            this.translationProvider = translationProvider;
            this.userSessionService = userSessionService;
            this.emailTask = emailTask;
            this.latestVersion = latestVersion;
            this.device = device;
            this.statisticVersionProvider = statisticVersionProvider;
            this.appConfigurationService = appConfigurationService;

            DeveloperMode = new DeveloperMode();
            // Dispose removes this subscription again.
            DeveloperMode.UnlockedEvent += OnDeveloperModeUnlocked;

            // Busy from construction until LoadDataAsync finishes its first pass.
            IsBusy = true;
            NavigateToUserSettingsCommand = new AsyncCommand(NavigateToUserSettingsAsync);
            NavigateToUnitSettingsCommand = new AsyncCommand(NavigateToUnitSettingsAsync);
            NavigateToLicenseAgreementCommand = new AsyncCommand(NavigateToLicenseAgreementAsync);
            NavigateToPrivacyPolicyCommand = new AsyncCommand(NavigateToPrivacyPolicyAsync);
            NavigateToFaqCommand = new AsyncCommand(NavigateToFaqAsync);
            NavigateToBrirefenSampleProgramCommand = new AsyncCommand(NavigateToBrirefenSampleProgramAsync);
            // NavigateToEmail is synchronous, so it is wrapped in a lambda; the mail itself is
            // composed on the UI thread.
            NavigateToEmailCommand = new AsyncCommand(() => { NavigateToEmail(); });
            NavigateToDeveloperMenuCommand = new AsyncCommand(NavigateToDeveloperViewAsync);
            NavigateToLanguageSelectorCommand = new AsyncCommand(NavigateToLanguageSelectorAsync);
            NavigateToDefaultViewTypeSelectorCommand = new AsyncCommand(NavigateToDefaultViewTypeSelectorAsync);

            // The can-execute predicate reads IsUpdatingStatisticsData, so ChangeCanExecute must
            // be called after each change of that flag for the bound control to follow it.
            UpdateStatisticsDataCommand = new AsyncCommand(UpdateStatisticsDataCommandAsync, () => !IsUpdatingStatisticsData);
        }

        private void OnDeveloperModeUnlocked(object sender, EventArgs eventArgs)
        {
            // The alert task is not awaited, so the handler returns before the dialog is closed.
            UserDialogService.AlertAsync("Developer mode activated", null, null);
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;

            // A New navigation loads session data and checks the update state. A Back navigation
            // returns from GenericListSelectorPage and applies the picked item. Other modes skip
            // both and run only the shared reload below.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                UserName = await userSessionService.GetUserNameAsync().ConfigureAwait(false);
                AppVersion = latestVersion.InstalledVersionNumber;
                supportMailAddress = await appConfigurationService.GetSupportMailAddressAsync().ConfigureAwait(false);

                await CheckStatisticsUpdateStateAsync().ConfigureAwait(false);
            }
            else if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                // We got a list item view model as result of selecting an item of a nested generic list (=> we've navigated to GenericListSelectorPage before)
                var selectedListItemViewModel = GenericListSelectorNavigationParameter.GetSelectedGenericListItemViewModel(parameters);
                // This runs before the settings are read back below; in the reverse order they
                // would be read before the new choice is written.
                await HandleSelection(selectedListItemViewModel).ConfigureAwait(false);
            }

            // Languages
            var languages = await languageProvider.GetLanguagesAsync().ConfigureAwait(false);
            Languages = languages;

            var selectedLanguage = await userSettingsService.GetLanguageAsync().ConfigureAwait(false);
            SelectedLanguage = selectedLanguage;

            //DefaultViewType
            ViewTypes = GetViewTypes();

            // Charts is passed as the default. Single throws unless the stored view type is one of
            // the two keys that GetViewTypes creates, Charts or Tables.
            var userDefaultViewType = await userSettingsService.GetDefaultViewType(EViewType.Charts).ConfigureAwait(false);
            SelectedViewType = ViewTypes.Single(c => c.Key == userDefaultViewType);

            // Recomputed on every load, not only after a check, so a Back navigation also fetches
            // the text again from the translation provider; on Back the update state keeps the
            // value from the earlier check.
            TextStatisticsUpdateState = GetStatisticsUpdateStateText();

            IsBusy = false;
        }

        /// <summary>
        /// Maps each offered view type to a TranslatedItem holding the translation key and its
        /// current translation. A new EViewType needs an entry here, or the Single lookup in
        /// LoadDataAsync fails for users who stored it.
        /// </summary>
        private IDictionary<EViewType, TranslatedItem> GetViewTypes()
        {
            var viewTypes = new Dictionary<EViewType, TranslatedItem>
            {
                {EViewType.Charts, new TranslatedItem("Settings_ViewTypeChartsLabelText", translationProvider.GetApplicationTranslation("Settings_ViewTypeChartsLabelText")) },
                {EViewType.Tables, new TranslatedItem("Settings_ViewTypeTablesLabelText", translationProvider.GetApplicationTranslation("Settings_ViewTypeTablesLabelText"))},
            };
            return viewTypes;
        }

        /// <summary>
        /// Applies an item picked on GenericListSelectorPage; a null item is ignored. Dto must be a
        /// TranslatedItem or a boxed KeyValuePair&lt;EViewType, TranslatedItem&gt; to match its
        /// case, or the cast throws.
        /// </summary>
        private async Task HandleSelection(GenericListItemViewModel selectedListItemViewModel)
        {
            if (selectedListItemViewModel == null)
            {
                return;
            }

            switch (selectedListItemViewModel.Type)
            {
                // The two selector commands pass the tags "SelectedLanguage" and
                // "SelectedViewType", which equal these nameof values; renaming either property
                // breaks the match.
                case nameof(SelectedLanguage):
                    await ChangeUserLanguageAsync((TranslatedItem)selectedListItemViewModel.Dto).ConfigureAwait(false);
                    break;
                case nameof(SelectedViewType):
                    await ChangeUserDefaultViewTypeAsync((KeyValuePair<EViewType, TranslatedItem>)selectedListItemViewModel.Dto).ConfigureAwait(false);
                    break;
                default:
                    // Any other tag throws NotSupportedException.
                    throw new NotSupportedException($"{nameof(selectedListItemViewModel)}.{nameof(selectedListItemViewModel.Type)}={selectedListItemViewModel.Id ?? "<null>"} is not mappable");
            }

        }

        /// <summary>
        /// Runs the manual update. The flag and ChangeCanExecute pair keeps the command reported as
        /// not runnable until the finally block. Clearing the state and text blanks the status line
        /// in the meantime.
        /// </summary>
        private async Task UpdateStatisticsDataCommandAsync()
        {
            IsUpdatingStatisticsData = true;
            UpdateStatisticsDataCommand.ChangeCanExecute();
            StatisticsUpdateState = null;
            TextStatisticsUpdateState = null;

            try
            {
                // Check if statistic data could be updated (because new statistic data from web server is currently available)
                var updateState = await statisticsDataSyncUiService.CheckForUpdatedStatisticsDataAsync().ConfigureAwait(false);
                // Only Stale triggers an update; UpToDate and Error go straight to the re-check.
                if (updateState == EStatisticsDataUpdateState.Stale)
                {
                    await statisticsDataSyncUiService.UpdateStatisticsDataWithAskingForUserCredentialsAsync().ConfigureAwait(false);
                }

                // The re-check refreshes the state, data version and text. It also restores them
                // when no update ran, since they were cleared above.
                await CheckStatisticsUpdateStateAsync().ConfigureAwait(false);
            }
            finally
            {
                // Placed in finally so the command is enabled again even when the check or the
                // update throws.
                IsUpdatingStatisticsData = false;
                UpdateStatisticsDataCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Queries the update state and the edition data version, then derives the status text;
        /// shared by the New navigation load and the manual update.
        /// </summary>
        private async Task CheckStatisticsUpdateStateAsync()
        {
            var updateState = await statisticsDataSyncService.CheckForUpdatedStatisticsDataAsync().ConfigureAwait(false);
            StatisticsUpdateState = updateState;

            var editionVersion = await statisticVersionProvider.GetEditionRedVersionAsync().ConfigureAwait(false);
            EditionRedVersion = editionVersion;

            TextStatisticsUpdateState = GetStatisticsUpdateStateText();
        }

        private string GetStatisticsUpdateStateText()
        {
            if (!StatisticsUpdateState.HasValue)
            {
                return null;
            }

            // The values are delegates, so only the text for the current state is translated.
            // Example: Stale yields the Settings_UpdateState_NewDataAreAvailable translation. A
            // state without an entry here makes the indexer throw KeyNotFoundException.
            var texts = new Dictionary<EStatisticsDataUpdateState?, Func<string>>
            {
                { EStatisticsDataUpdateState.Stale, () => translationProvider.GetApplicationTranslation("Settings_UpdateState_NewDataAreAvailable")},
                { EStatisticsDataUpdateState.UpToDate, () => translationProvider.GetApplicationTranslation("Settings_UpdateState_DataAreUpToDate")},
                { EStatisticsDataUpdateState.Error, () => translationProvider.GetApplicationTranslation("Settings_UpdateState_Offline")},
            };

            return texts[StatisticsUpdateState]();
        }

        private async Task ChangeUserLanguageAsync(TranslatedItem language)
        {
            // The bound selection changes before the setting is persisted.
            SelectedLanguage = language;
            await userSettingsService.SetLanguageAsync(language).ConfigureAwait(false);
        }

        private async Task ChangeUserDefaultViewTypeAsync(KeyValuePair<EViewType, TranslatedItem> defaultViewType)
        {
            SelectedViewType = defaultViewType;
            await userSettingsService.SetDefaultViewType(defaultViewType.Key).ConfigureAwait(false);
        }

        private async Task NavigateToDeveloperViewAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("Developer").ConfigureAwait(false);
        }

        private async Task NavigateToUnitSettingsAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("UnitSettings").ConfigureAwait(false);
        }

        private async Task NavigateToLicenseAgreementAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("LicenseAgreementPage").ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the configured privacy policy through the device instead of navigating in-app. An
        /// empty setting does nothing, and a string that is not an absolute URI makes the Uri
        /// constructor throw.
        /// </summary>
        private async Task NavigateToPrivacyPolicyAsync()
        {
            var privacyPolicyUrl = await appConfigurationService.GetPrivacyPolicyUrlAsync().ConfigureAwait(false);
            if (!string.IsNullOrEmpty(privacyPolicyUrl))
            {
                this.device.OpenUri(new Uri(privacyPolicyUrl));
            }
        }

        private async Task NavigateToFaqAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("FaqPage").ConfigureAwait(false);
        }

        private async Task NavigateToBrirefenSampleProgramAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("BrirefenSampleProgram").ConfigureAwait(false);
        }

        private async Task NavigateToUserSettingsAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("UserSettings").ConfigureAwait(false);
        }

        private async Task NavigateToLanguageSelectorAsync()
        {
            var title = translationProvider.GetApplicationTranslation("Settings_Language");
            // The "SelectedLanguage" tag routes the pick back through HandleSelection. Languages
            // is filled by LoadDataAsync, so this command needs a completed load.
            var languageListItemViewModels = this.Languages.FillGenericListItemViewModels(SelectedLanguage, "SelectedLanguage");

            var parameters = GenericListSelectorNavigationParameter.ToNavigationParameter(title, languageListItemViewModels);
            await NavigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", parameters).ConfigureAwait(false);
        }

        private async Task NavigateToDefaultViewTypeSelectorAsync()
        {
            var title = translationProvider.GetApplicationTranslation("Settings_DefaultViewTypeLabelText");
            // Each item shows the translated text of its entry; the "SelectedViewType" tag routes
            // the pick back through HandleSelection.
            var viewTypeListItemViewModels = this.ViewTypes.FillGenericListItemViewModels(SelectedViewType, "SelectedViewType", vm => vm.Value.TranslatedText);

            var parameters = GenericListSelectorNavigationParameter.ToNavigationParameter(title, viewTypeListItemViewModels);
            await NavigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", parameters).ConfigureAwait(false);
        }

        private void NavigateToEmail()
        {
            // CreateContactUsMail runs through ThreadHelper on the UI thread.
            ThreadHelper.InvokeOnUiThread(CreateContactUsMail);
        }

        private void CreateContactUsMail()
        {
            // Until LoadDataAsync has loaded a support address, nothing happens at all.
            if (string.IsNullOrEmpty(supportMailAddress))
            {
                return;
            }

            if (emailTask.CanSendEmail)
            {
                // The title parts are joined with no space after the trademark part and with
                // single spaces elsewhere.
                var subject = translationProvider.GetApplicationTranslation("Main_Title_Brirefen") +
                              translationProvider.GetApplicationTranslation("Main_Title_Trademark") + " " +
                              translationProvider.GetApplicationTranslation("Main_Title_Statistics") + " " +
                              translationProvider.GetApplicationTranslation("Main_Title_Year");

                // Local time formatted in the invariant culture, with the literal text GMT before
                // the offset, so it ends for example in GMT+02:00.
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss \"GMT\"zzz", CultureInfo.InvariantCulture);
                // Seven empty lines come before the separator and the diagnostic block.
                // EditionRedVersion prints as empty if no check has set it yet.
                var body = new StringBuilder()
                    .AppendLine()
                    .AppendLine()
                    .AppendLine()
                    .AppendLine()
                    .AppendLine()
                    .AppendLine()
                    .AppendLine()
                    .AppendLine("_______________________________________")
                    .AppendLine(translationProvider.GetApplicationTranslation("Mail_AppVersion") +
                                " " + latestVersion.InstalledVersionNumber + " (" + device.RuntimePlatform + ")")
                    .AppendLine($"{translationProvider.GetApplicationTranslation("Mail_DataVersion")} {EditionRedVersion}")
                    .AppendLine(translationProvider.GetApplicationTranslation("Mail_TimeStamp") + " " + timestamp)
                    .AppendLine()
                    .ToString();

                emailTask.SendEmail(supportMailAddress, subject, body);
            }
            else
            {
                // Without mail support, the address is shown in an alert instead.
                UserDialogService.AlertAsync(supportMailAddress ?? "", null, null);
            }
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler added in the constructor, so DeveloperMode no longer refers
                // to this view model.
                this.DeveloperMode.UnlockedEvent -= OnDeveloperModeUnlocked;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
