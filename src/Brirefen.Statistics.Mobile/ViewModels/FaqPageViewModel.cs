/*
 * Loads the newest FAQ document in the user's chosen language when the page opens, and holds the
 * search text entered on the page. The document service receives the application's default
 * language as well as the user's language.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System.Threading.Tasks;
    using Brirefen.Statistics.Core.Contract.Domain.Documents;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Core.Contract.Services;
    using Brirefen.Statistics.Core.Contract.Settings;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Services;
    using Prism.Navigation;

    /// <summary>
    /// The FAQ document in the user's language (the page searches it).
    /// </summary>
    public class FaqPageViewModel : ViewModelBase
    {
        private readonly IDocumentService documentService;
        private readonly IUserSettingsService userSettingsService;
        private readonly IApplicationSettings applicationSettings;
        private FaqDocument faqDocument;
        private string searchText;

        public FaqPageViewModel(INavigationService navigationService, IUserDialogService userDialogService, IIconService iconService, IMetrics metrics, ILoggerFactory loggerFactory, IViewModeService viewModeService, IDocumentService documentService, IUserSettingsService userSettingsService, IApplicationSettings applicationSettings)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(documentService, nameof(documentService));
            Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
            Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));

            this.documentService = documentService;
            this.userSettingsService = userSettingsService;
            this.applicationSettings = applicationSettings;
            // Busy from construction, so the page stays in the busy state until the first document
            // load ends.
            this.IsBusy = true;
        }

        public FaqDocument FaqDocument
        {
            get => this.faqDocument;
            private set => this.SetProperty(ref this.faqDocument, value);
        }

        /// <summary>
        /// Only stored and announced here; this class does no searching of the document.
        /// </summary>
        public string SearchText
        {
            get => this.searchText;
            set => this.SetProperty(ref this.searchText, value);
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            this.IsBusy = true;

            // The document is requested by the untranslated language text, with the default
            // language passed as the second argument.
            var language = await this.userSettingsService.GetLanguageAsync().ConfigureAwait(false);
            // The FaqDocument setter raises a change, so the page rebinds once the service result
            // arrives, even when that result is null.
            this.FaqDocument = await this.documentService.GetLatestDocumentAsync<FaqDocument>(language.OriginalText, this.applicationSettings.DefaultLanguage).ConfigureAwait(false);

            this.IsBusy = false;
        }
    }
}
