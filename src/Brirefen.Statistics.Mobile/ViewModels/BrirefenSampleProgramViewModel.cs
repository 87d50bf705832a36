/*
 * Shows two localized texts that open PDF guides stored with the latest sample program document.
 * LoadDataAsync sets the texts and then fetches that document, asking for the user's current
 * language and passing the application's default language as well. Each command builds a path from
 * the document's root path, a "pdfs" folder and a fixed file name, then asks the PDF viewer to
 * open it on the UI thread. An alert is shown when the viewer reports failure. Until the document
 * is loaded, or when it has no root path, the commands do nothing.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.Interfaces;
using Brirefen.Statistics.Mobile.Services;



namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class BrirefenSampleProgramViewModel : ViewModelBase
    {
        /// <summary>
        /// Folder and file names that are combined under the document's root path.
        /// </summary>
        private readonly string pdfFolder = "pdfs";
        private readonly string showJoinSampleProcessPdfName = "Guidelines.pdf";
        private readonly string labelForStatisticsSamplePdfName = "Label_Samples.pdf";
        private readonly ITranslationProvider translationProvider;
        private readonly IPdfViewer pdfViewer;
        private readonly IUserDialogService userDialogService;
        private readonly IUserSettingsService userSettingsService;
        private readonly IApplicationSettings applicationSettings;
        private readonly IDocumentService documentService;


        private string joinSampleProcessPdfText;
        private string labelForStatisticsSamplePdfText;
        /// <summary>
        /// Stays null until LoadDocuments completes; both commands check for this.
        /// </summary>
        private SamplePorgramm samplesProgrammDocument;

        /// <summary>
        /// A new command instance is created each time this property is read.
        /// </summary>
        public IAsyncCommand ShowJoinSampleProcessPdfCommand => new AsyncCommand(ShowJoinSampleProcessPdf);
            
        public IAsyncCommand ShowLabelForStatisticsSamplePdfCommand => new AsyncCommand(ShowLabelForStatisticsSamplePdf);
            
        public string JoinSampleProcessPdfText
        {
            get => joinSampleProcessPdfText;
            private set => SetProperty(ref joinSampleProcessPdfText, value);
        }

        public string LabelForStatisticsSamplePdfText
        {
            get => labelForStatisticsSamplePdfText;
            private set => SetProperty(ref labelForStatisticsSamplePdfText, value);
        }

        public BrirefenSampleProgramViewModel(
            INavigationService navigationService,
            IUserDialogService userDialogService,
            ILoggerFactory loggerFactory, 
            IMetrics metrics, 
            IIconService iconService, 
            ITranslationProvider translationProvider,
            IViewModeService viewModeService,
            IDocumentService documentService, 
            IPdfViewer pdfViewer, 
            IUserSettingsService userSettingsService, 
            IApplicationSettings applicationSettings ) : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            this.translationProvider = translationProvider;
            this.pdfViewer = pdfViewer;
            this.userDialogService = userDialogService;
            this.userSettingsService = userSettingsService;
            this.applicationSettings = applicationSettings;
            this.documentService = documentService;
            // The view model is marked busy from construction, so it already shows busy before the
            // first load starts.
            this.IsBusy = true;
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                LoadLocalizedTexts();
                await LoadDocuments().ConfigureAwait(false);
            }
            finally
            {
                // Runs even if loading throws, so the busy state is always cleared.
                IsBusy = false;
            }
        }

        private async void ShowJoinSampleProcessPdf()
        {
            var rootPath = samplesProgrammDocument?.RootPath;
            // Example: root path "/docs/sp" gives "/docs/sp/pdfs/Guidelines.pdf" on a platform
            // that uses "/" as the separator. A null or empty root path yields no link.
            var link = string.IsNullOrEmpty(rootPath) ? null : Path.Combine(rootPath, pdfFolder, showJoinSampleProcessPdfName);
            if (!string.IsNullOrEmpty(link))
            {
                await ThreadHelper.InvokeOnUiThread(async () =>
                {
                    // A false result from the viewer triggers the "no PDF viewer" alert.
                    if (!await this.pdfViewer.ShowPdfAsync(link).ConfigureAwait(false))
                    {
                        await this.userDialogService.AlertAsync(translationProvider.GetApplicationTranslation("Report_NoPdfViewerFound")).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
            }
        }

        private async void ShowLabelForStatisticsSamplePdf()
        {
            var rootPath = samplesProgrammDocument?.RootPath;
            // Same path construction as above, using the label PDF file name.
            var link = string.IsNullOrEmpty(rootPath) ? null : Path.Combine(rootPath, pdfFolder, labelForStatisticsSamplePdfName);
            if (!string.IsNullOrEmpty(link))
            {
                await ThreadHelper.InvokeOnUiThread(async () =>
                {
                    if (!await this.pdfViewer.ShowPdfAsync(link).ConfigureAwait(false))
                    {
                        await this.userDialogService.AlertAsync(translationProvider.GetApplicationTranslation("Report_NoPdfViewerFound")).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
            }
        }
    
        private async Task LoadDocuments()
        {
            // Passes the original (untranslated) text of the user's language together with the
            // configured default language to the document service.
            var currentLanguage = await userSettingsService.GetLanguageAsync().ConfigureAwait(false);
            var defaultLanguage = applicationSettings.DefaultLanguage;

            var sampleProgramDocument = await documentService.GetLatestDocumentAsync<SamplePorgramm>(currentLanguage.OriginalText, defaultLanguage).ConfigureAwait(false);
            samplesProgrammDocument = sampleProgramDocument;
        }
    

        private void LoadLocalizedTexts()
        {
            // Texts are looked up once per load, so a language change is picked up on the next
            // load.
            JoinSampleProcessPdfText = translationProvider.GetApplicationTranslation("BrirefenSampleProgramPage_JoinSampleProcessPdfText");
            LabelForStatisticsSamplePdfText = translationProvider.GetApplicationTranslation("BrirefenSampleProgramPage_LabelForStatisticsSamplePdfText");
        }
    }
}
