/*
 * Backs the page that shows the interactive table for the current filter selection, with a title,
 * a count caption, three action tiles and a report command. LoadDataAsync sets the title from the
 * first filter level, builds the tiles and derives the count caption from the material state
 * filter. It then creates an InteractiveTableViewModel on first initialization and reloads that
 * same instance on later visits. The tiles open filter profiles, save the current filter profile,
 * or clear the filter and restart at the first filter level. ShowReportCommand builds a report
 * from the loaded table data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Domain;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Services;
using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	public class InteractiveTablePageViewModel : ViewModelBase
	{
		private readonly ITranslationProvider translationProvider;
		private readonly IFilterProfileUiService filterProfileUiService;
		private readonly IFilterService filterService;
		private readonly IInteractiveTableService interactiveTableService;
		private readonly IReportUiService reportUiService;

		public IAsyncCommand ShowReportCommand
		{
			get;
		}

		private ObservableCollection<ActionBarTileViewModel>? navigationItems;

		public ObservableCollection<ActionBarTileViewModel>? NavigationItems
		{
			get
			{
				return navigationItems;
			}

			private set
			{
				_ = SetProperty(ref navigationItems, value);
			}
		}

		/// <summary>
		/// Created on first initialization and reused afterwards; its Data is what ShowReportAsync
		/// passes to the report service.
		/// </summary>
		private InteractiveTableViewModel? interactiveTableViewModel;

		public InteractiveTableViewModel? InteractiveTableData
		{
			get
			{
				return interactiveTableViewModel;
			}

			private set
			{
				_ = SetProperty(ref interactiveTableViewModel, value);
			}
		}

		private string? countTitle;

		public string? CountTitle
		{
			get
			{
				return countTitle;
			}

			private set
			{
				_ = SetProperty(ref countTitle, value);
			}
		}

		public InteractiveTablePageViewModel(
			INavigationService navigationService,
			IUserDialogService userDialogService,
			IIconService iconService,
			IMetrics metrics,
			ILoggerFactory loggerFactory,
			IViewModeService viewModeService,
			ITranslationProvider translationProvider,
			IFilterProfileUiService filterProfileUiService,
			IFilterService filterService,
			IInteractiveTableService interactiveTableService,
			IReportUiService reportUiService)
			: base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
		{
			Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
			Guard.ArgumentNotNull(filterProfileUiService, nameof(filterProfileUiService));
			Guard.ArgumentNotNull(filterService, nameof(filterService));
			Guard.ArgumentNotNull(interactiveTableService, nameof(interactiveTableService));
			Guard.ArgumentNotNull(reportUiService, nameof(reportUiService));

			this.translationProvider = translationProvider;
			this.filterProfileUiService = filterProfileUiService;
			this.filterService = filterService;
			this.interactiveTableService = interactiveTableService;
			this.reportUiService = reportUiService;

			ShowReportCommand = new AsyncCommand(ShowReportAsync);

			IsBusy = true;
		}

		public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
		{
			IsBusy = true;

			await LoadTitleAsync().ConfigureAwait(false);

			// The tiles are rebuilt on every load, replacing the previous collection.
			SetNavigationItems();

			await SetCountTitleAsync().ConfigureAwait(false);

			// Later calls reload the instance built during the first call, so a first-time call
			// must already have run on this view model.
			if (isFirstTimeInitialization)
			{
				var viewModel = new InteractiveTableViewModel(this.NavigationService, translationProvider, interactiveTableService, filterService, LoggerFactory);

				await viewModel.LoadDataAsync(isFirstTimeInitialization, parameters).ConfigureAwait(false);

				InteractiveTableData = viewModel;
			}
			else
			{
				await InteractiveTableData!.LoadDataAsync(isFirstTimeInitialization, parameters).ConfigureAwait(false);
			}

			IsBusy = false;
		}

		private async Task SetCountTitleAsync()
		{
			// Reads the single active value of the material state filter, used below as the
			// dictionary key.
			var activeFilter = await filterService
				.GetSingleFilterAsync(Core.Contract.Domain.EFilterType.MaterialState).ConfigureAwait(false);

			// Maps the material state value to the translation key of its caption, e.g. "Yarn"
			// gives the text for InteractiveTable_Count_Yarn; any value other than these four keys
			// makes the indexer throw KeyNotFoundException.
			var countTitle = new Dictionary<string, string>
			{
				{ "Fiber", "InteractiveTable_Count_Fiber" },
				{ "Sliver", "InteractiveTable_Count_Sliver" },
				{ "Roving", "InteractiveTable_Count_Roving" },
				{ "Yarn", "InteractiveTable_Count_Yarn" },
			};

			CountTitle = translationProvider.GetApplicationTranslation(countTitle[activeFilter]);
		}

		private async Task LoadTitleAsync()
		{
			var filterTitle = await filterService.GetFirstFilterLevelTitleAsync(translationProvider).ConfigureAwait(false);

			Title = filterTitle;
		}

		private void SetNavigationItems()
		{
			NavigationItems = CreateNavigation();
		}

		private ObservableCollection<ActionBarTileViewModel> CreateNavigation()
		{
			// The order here is the order of the tiles in the action bar, and each tile's command
			// calls one of the private methods below.
			return new ObservableCollection<ActionBarTileViewModel>
			{
				new ActionBarTileViewModel
				{
					Type = EActionType.ShowFilterProfiles,
					Text = translationProvider.GetApplicationTranslation("InteractiveTable_Action_FilterProfile"),
					IconKey = "Filter_profiles",
					SelectedCommand = new AsyncCommand(NavigateToFilterProfilesAsync),
				},
				new ActionBarTileViewModel
				{
					Type = EActionType.SaveFilter,
					Text = translationProvider.GetApplicationTranslation("InteractiveTable_Action_Save"),
					IconKey = "Save_query",
					SelectedCommand = new AsyncCommand(SaveFilterProfileAsync),
				},
				new ActionBarTileViewModel
				{
					Type = EActionType.NewQuery,
					Text = translationProvider.GetApplicationTranslation("InteractiveTable_Action_NewQuery"),
					IconKey = "New_query",
					SelectedCommand = new AsyncCommand(ResetFilterAndNavigateToFirstFilterLevel),
				},
			};
		}

		private async Task ResetFilterAndNavigateToFirstFilterLevel()
		{
			// The filter profile is cleared and awaited before navigating, so the first filter
			// level opens after the clear has finished.
			await filterProfileUiService.ClearCurrentFilterProfileAsync(new List<Core.Contract.Domain.EFilterType>()).ConfigureAwait(false);

			// The leading slash makes this an absolute Prism navigation, which replaces the
			// navigation stack instead of pushing onto it.
			await NavigationService.NavigateWithoutAnimationAsync($"/Level1FilterOverview").ConfigureAwait(false);
		}

		private async Task SaveFilterProfileAsync()
		{
			await filterProfileUiService.SaveCurrentFilterProfileAsync().ConfigureAwait(false);
		}

		private async Task NavigateToFilterProfilesAsync()
		{
			await NavigationService.NavigateWithoutAnimationAsync("FilterProfiles").ConfigureAwait(false);
		}

		private async Task ShowReportAsync()
		{
			IsBusy = true;

			// Reads the Data of the table view model, so the table must have been loaded first;
			// IsBusy stays set while the report is created and shown.
			await reportUiService.CreateAndShowInteractiveTableReportAsync(InteractiveTableData!.Data!).ConfigureAwait(false);

			IsBusy = false;
		}
	}
}
