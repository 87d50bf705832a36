/*
 * Runs the user settings page. It shows the signed-in user's name as the title with localized
 * labels and offers two commands: edit profile and sign out. Both commands only delegate to the
 * user session service. Sign-out then moves the app to the login page.
 */
using Prism.Navigation;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Services;
using System;
using Xamarin.Forms;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Units;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.Extensions;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class UserSettingsPageViewModel : ViewModelBase
    {
        private readonly IUserSessionService userSessionService;
        private readonly IPlatformService platformService;

        private readonly ITranslationProvider translationProvider;
        private string textEditProfile;
        private string textSignOut;

        /// <summary>
        /// Both commands are created once in the constructor, so bindings always see the same
        /// instances.
        /// </summary>
        public IAsyncCommand EditProfileCommand { get; }
        public IAsyncCommand LogoutCommand { get; }

        public string TextEditProfile
        {
            get => textEditProfile;
            private set => SetProperty(ref textEditProfile, value);
        }

        public string TextSignOut
        {
            get => textSignOut;
            private set => SetProperty(ref textSignOut, value);
        }

        public UserSettingsPageViewModel(INavigationService navigationService, IUserDialogService userDialogService,
            ILoggerFactory loggerFactory, IMetrics metrics, IIconService iconService,
            IUserSessionService userSessionService, ITranslationProvider translationProvider,
            IViewModeService viewModeService, IPlatformService platformService)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));

            this.userSessionService = userSessionService;
            this.platformService = platformService;
            this.translationProvider = translationProvider;

            IsBusy = true;

            EditProfileCommand = new AsyncCommand(EditProfileAsync);
            LogoutCommand = new AsyncCommand(LogoutAsync);
        }

        /// <summary>
        /// Both arguments are ignored, so every navigation to this page, whether new or back,
        /// reloads the user name and labels.
        /// </summary>
        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;
            await LoadLocalizedTextsAsync().ConfigureAwait(false);
            IsBusy = false;
        }

        private async Task LoadLocalizedTextsAsync()
        {
            var userName = await userSessionService.GetUserNameAsync().ConfigureAwait(false);
            // The title is the user's name rather than a translated string.
            Title = userName;

            TextEditProfile = translationProvider.GetApplicationTranslation("UserSettings_EditProfile");
            TextSignOut = translationProvider.GetApplicationTranslation("UserSettings_SignOut");
        }

        private async Task EditProfileAsync()
        {
            // Profile editing is handled entirely by the session service, and this page's state is
            // not refreshed afterwards.
            await userSessionService.EditProfileAsync().ConfigureAwait(false);
        }

        private async Task LogoutAsync()
        {
            IsBusy = true;
            // The session is ended before navigating, so the login page is reached only after
            // sign-out completes. In Prism, the leading slash in the target makes this an absolute
            // navigation, which replaces the current navigation stack.
            await userSessionService.SignOutAsync().ConfigureAwait(false);
            await NavigationService.NavigateWithoutAnimationAsync("/Navigation/Login", null).ConfigureAwait(false);
            // Busy is cleared only after navigation finishes. If either call throws, it stays set.
            IsBusy = false;
        }
    }
}
