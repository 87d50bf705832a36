/*
 * Runs the sign-in gate shown at startup. On load it runs the app initializer, refreshes
 * translations and fills the page captions, then asks the session service whether a user is signed
 * in and, if so, goes straight to the loading page. Otherwise the page waits for LoginCommand,
 * which runs the sign-up-or-sign-in flow, shows a translated success or failure message and goes
 * to the loading page on success. While that flow runs, LoginCommandEnabled is false so the button
 * can be bound to it.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Services;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class LoginPageViewModel : ViewModelBase
    {
        private readonly IUserSessionService userSessionService;
        private readonly ITranslationProvider translationProvider;
        private readonly IInitializer initializer;

        private string loginFeedback;
        /// <summary>
        /// Starts true so the login button can be used before any attempt.
        /// </summary>
        private bool loginCommandEnabled = true;

        private string registerToUseText;
        private string signUpOrSignInButtonText;
        private string activityIndicatorCaptionText;

        public IAsyncCommand LoginCommand { get; }

        public LoginPageViewModel(
            INavigationService navigationService,
            IUserDialogService userDialogService,
            IIconService iconService,
            IMetrics metrics,
            ILoggerFactory loggerFactory,
            IUserSessionService userSessionService, 
            ITranslationProvider translationProvider,
            IViewModeService viewModeService,
            IInitializer initializer)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService) 
        {
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));

            this.userSessionService = userSessionService;
            this.translationProvider = translationProvider;
            this.initializer = initializer;

            LoginCommand = new AsyncCommand(LoginAsync);

            // A startup gate: no back navigation, title bar or view-mode menu, and busy until
            // LoadDataAsync finishes.
            CanGoBack = false;
            HasTitleBar = false;
            IsBusy = true;
            IsViewModeMenuVisible = false;
        }

        public bool LoginCommandEnabled
        {
            get => loginCommandEnabled;
            set => SetProperty(ref loginCommandEnabled, value);
        }

        public string LoginFeedback
        {
            get => loginFeedback;
            set => SetProperty(ref loginFeedback, value);
        }

        public string RegisterToUseText
        {
            get => registerToUseText;
            private set => SetProperty(ref registerToUseText, value);
        }

        public string SignUpOrSignInButtonText
        {
            get => signUpOrSignInButtonText;
            private set => SetProperty(ref signUpOrSignInButtonText, value);
        }

        public string ActivityIndicatorCaptionText
        {
            get => activityIndicatorCaptionText;
            private set => SetProperty(ref activityIndicatorCaptionText, value);
        }

        /// <summary>
        /// The initializer finishes before translations are refreshed and before the signed-in
        /// check. The captions are set before that check, and IsBusy is cleared in both branches.
        /// </summary>
        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;

            await initializer.InitializeAsync().ConfigureAwait(false);
            await InitializeTranslations().ConfigureAwait(false);

            var isSignedIn = await userSessionService.IsSignedInAsync().ConfigureAwait(false);

            if (isSignedIn)
            {
                Logger.Info("User is already signed in. Navigate to loading page.");

                await NavigationService.NavigateWithoutAnimationAsync("Loading").ConfigureAwait(false);
            }
            else
            {
                Logger.Info("No user is currently signed in. Sign in is required.");
            }

            IsBusy = false;
        }

        /// <summary>
        /// Disables the command for the length of the attempt and enables it again afterwards;
        /// LoginFeedback holds the translated result message.
        /// </summary>
        private async Task LoginAsync()
        {
            LoginCommandEnabled = false;
            var userAuthenticationSucceeded = await userSessionService.SignUpOrInAsync().ConfigureAwait(false);

            if (userAuthenticationSucceeded)
            {
                LoginFeedback = translationProvider.GetApplicationTranslation("SignUpOrSignInSuccessfulMessage");

                await NavigationService.NavigateWithoutAnimationAsync("Loading").ConfigureAwait(false);
            }
            else
            {
                LoginFeedback = translationProvider.GetApplicationTranslation("SignUpOrSignInFailedMessage");
            }
            LoginCommandEnabled = true;
        }

        /// <summary>
        /// The finally block sets the captions even if the refresh throws, so they come from
        /// whatever the provider already holds; the exception still reaches LoadDataAsync.
        /// </summary>
        private async Task InitializeTranslations()
        {
            try
            {
                await translationProvider.RefreshCacheAsync().ConfigureAwait(false);
            }
            finally
            {
                RegisterToUseText = translationProvider.GetApplicationTranslation("RegisterToUseText");
                SignUpOrSignInButtonText = translationProvider.GetApplicationTranslation("SignUpOrSignInButtonText");
                ActivityIndicatorCaptionText = translationProvider.GetApplicationTranslation("ActivityIndicatorCaptionText");
            }
        }

        /// <summary>
        /// A public method rather than a command; it opens the developer page.
        /// </summary>
        public async Task NavigateToDeveloperViewAsync()
        {
            await NavigationService.NavigateWithoutAnimationAsync("Developer").ConfigureAwait(false);
        }
    }
}
