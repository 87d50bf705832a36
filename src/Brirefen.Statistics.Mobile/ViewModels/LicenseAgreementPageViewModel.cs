/*
 * Shows the license agreement and lets the user accept it, after which the app goes to login.
 * LoadDataAsync refreshes translations first so the title and busy caption use current texts,
 * creates the single accept tile once, and loads the agreement and its accepted state. Title bar
 * and back navigation are shown only when it was already accepted. AcceptLicenseAgreementAsync
 * records acceptance of the loaded agreement and then resets navigation to the login page.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Services;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	public class LicenseAgreementPageViewModel : ViewModelBase
	{
		private readonly ILicenseAgreementService licenseAgreementService;
		private readonly ITranslationProvider translationProvider;
		private ObservableCollection<ActionBarTileViewModel>? navigationItems;
		private LicenseAgreement? licenseAgreement;
		private bool isAccepted;
		private string? licenseAgreementPageTitle;
		private string? activityIndicatorCaptionText;

		public LicenseAgreementPageViewModel(
			ILoggerFactory loggerFactory,
			INavigationService navigationService,
			IUserDialogService userDialogService,
			IIconService iconService,
			IMetrics metrics,
			IViewModeService viewModeService,
			ILicenseAgreementService licenseAgreementService,
			ITranslationProvider translationProvider)
			: base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
		{
			Guard.ArgumentNotNull(licenseAgreementService, nameof(licenseAgreementService));
			Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
			this.translationProvider = translationProvider;
			this.licenseAgreementService = licenseAgreementService;

			// Title bar and back navigation stay hidden until LoadDataAsync finds the agreement
			// already accepted, so the page opens without a way back.
			CanGoBack = false;
			HasTitleBar = false;
			IsBusy = true;
		}

		public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
		{
			IsBusy = true;

			await InitializeTranslations();

			// The tile collection is created on the first load and kept across later loads.
			if (NavigationItems == null)
			{
				NavigationItems = CreateNavigation();
			}

			var licenseAgreement = await licenseAgreementService.GetLicenseAgreementAsync().ConfigureAwait(false);
			LicenseAgreement = licenseAgreement;

			var isAccepted = await licenseAgreementService.IsLicenseAgreementAcceptedAsync().ConfigureAwait(false);
			this.IsAccepted = isAccepted;
			// Both flags are set in either branch, so a reload after the accepted state changes
			// updates them.
			if (this.IsAccepted)
			{
				this.HasTitleBar = true;
				this.CanGoBack = true;
			}
			else
			{
				this.HasTitleBar = false;
				this.CanGoBack = false;
			}

			IsBusy = false;
		}

		public ObservableCollection<ActionBarTileViewModel>? NavigationItems
		{
			get
			{
				return navigationItems;
			}

			private set
			{
				SetProperty(ref navigationItems, value);
			}
		}

		public bool IsAccepted
		{
			get
			{
				return isAccepted;
			}

			private set
			{
				SetProperty(ref isAccepted, value);
			}
		}

		public LicenseAgreement? LicenseAgreement
		{
			get
			{
				return licenseAgreement;
			}

			private set
			{
				SetProperty(ref licenseAgreement, value);
			}
		}

		public string? LicenseAgreementPageTitle
		{
			get
			{
				return licenseAgreementPageTitle;
			}

			private set
			{
				SetProperty(ref licenseAgreementPageTitle, value);
			}
		}

		public string? ActivityIndicatorCaptionText
		{
			get
			{
				return activityIndicatorCaptionText;
			}

			private set
			{
				SetProperty(ref activityIndicatorCaptionText, value);
			}
		}

		private async Task InitializeTranslations()
		{
			try
			{
				// Runs before any translation is read, so the texts below come from the refreshed
				// cache.
				await this.translationProvider.RefreshCacheAsync().ConfigureAwait(false);
			}
			finally
			{
				// Set inside finally, so both texts are assigned even when the refresh throws; the
				// exception still propagates out of LoadDataAsync afterwards.
				LicenseAgreementPageTitle = this.translationProvider.GetApplicationTranslation("LicenseAgreementPage_Title");
				ActivityIndicatorCaptionText = this.translationProvider.GetApplicationTranslation("ActivityIndicatorCaptionText");
			}
		}

		private ObservableCollection<ActionBarTileViewModel> CreateNavigation()
		{
			return new ObservableCollection<ActionBarTileViewModel>
			{
				new ActionBarTileViewModel
				{
					Text = translationProvider.GetApplicationTranslation("LicenseAgreementPage_AcceptButtonText"),
					IconKey = "Apply",
					SelectedCommand = new AsyncCommand(AcceptLicenseAgreementAsync),
				},
			};
		}

		private async Task AcceptLicenseAgreementAsync()
		{
			// Needs the agreement loaded by LoadDataAsync, and acceptance is awaited before any
			// navigation starts.
			await licenseAgreementService.AcceptLicenseAgreementAsync(LicenseAgreement!).ConfigureAwait(false);
			// The absolute path resets the navigation stack to the login page, so the agreement
			// page is not left underneath it.
			await NavigationService.NavigateWithoutAnimationAsync("/Login").ConfigureAwait(false);
		}
	}
}
