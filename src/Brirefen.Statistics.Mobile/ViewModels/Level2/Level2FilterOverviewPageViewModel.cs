/*
 * Backs the second filter level page, which shows a set of injected filter control view models and
 * an action bar with reset, save and show-results tiles. On each load it sets the title from the
 * first filter level and builds or refreshes the action bar. The first time, it also selects and
 * orders the controls using the possible filters and the configured filter type order. It then
 * loads every visible control and works out which actions are enabled. A FilterChanged event from
 * any control triggers the same refresh with the navigation parameters stored from the last
 * forward navigation. Reset clears the profile but keeps the material state and process sequence
 * choices, then reloads, and Dispose detaches the event handlers.
 */
namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using Prism.Navigation;
    using Brirefen.Statistics.Core.Contract;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Core.Contract.Services;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Domain;
    using Brirefen.Statistics.Mobile.Extensions;
    using Brirefen.Statistics.Mobile.Helpers;
    using Brirefen.Statistics.Mobile.Services;

    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Implementing it is enough.")]
    public class Level2FilterOverviewPageViewModel : ViewModelBase, IDisposable
    {
        private readonly ITranslationProvider translationProvider;
        private readonly IFilterService filterService;
        private readonly IFilterProfileUiService filterProfileUiService;
        private readonly IOrderProvider orderProvider;
        private readonly IFilterSelectionProvider filterSelectionProvider;
        /// <summary>
        /// Holds every injected control, including those left out of FilterControlViewModels, so
        /// that Dispose can unsubscribe from each one.
        /// </summary>
        private readonly IEnumerable<IFilterControlViewModel> unorderedFilterControlViewModels;
        private ObservableCollection<ActionBarTileViewModel> navigationItems;
        /// <summary>
        /// Parameters from the last navigation of mode New, reused by refreshes after a filter
        /// change and by reset.
        /// </summary>
        private INavigationParameters navigationParameters;

        public Level2FilterOverviewPageViewModel(
            [NotNull] IIconService iconService,
            [NotNull] INavigationService navigationService,
            [NotNull] IUserDialogService userDialogService,
            [NotNull] ITranslationProvider translationProvider,
            [NotNull] IFilterService filterService,
            [NotNull] IFilterProfileUiService filterProfileUiService,
            [NotNull] IMetrics metrics,
            [NotNull] ILoggerFactory loggerFactory,
            [NotNull] IFilterControlViewModel[] filterControlViewModels,
            [NotNull] IViewModeService viewModeService,
            [NotNull] IOrderProvider orderProvider,
            [NotNull] IFilterSelectionProvider filterSelectionProvider)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(filterService, nameof(filterService));
            Guard.ArgumentNotNull(filterProfileUiService, nameof(filterProfileUiService));
            Guard.ArgumentNotNull(filterControlViewModels, nameof(filterControlViewModels));
            Guard.ArgumentNotNull(orderProvider, nameof(orderProvider));
            Guard.ArgumentNotNull(filterControlViewModels, nameof(filterControlViewModels));

            this.translationProvider = translationProvider;
            this.filterService = filterService;
            this.filterProfileUiService = filterProfileUiService;
            this.orderProvider = orderProvider;
            this.filterSelectionProvider = filterSelectionProvider;
            this.unorderedFilterControlViewModels = filterControlViewModels;

            // Subscribed here and removed only in Dispose; until then each control holds a
            // reference to this view model through its event.
            foreach (var f in filterControlViewModels)
            {
                f.FilterChanged += this.OnFilterChanged;
            }

            // Busy until LoadDataAsync finishes its first run.
            this.IsBusy = true;
        }

        /// <summary>
        /// Refreshes the action bar and all visible controls after any control reports a change,
        /// passing false so the refresh is not treated as a first load.
        /// </summary>
        private async void OnFilterChanged(object sender, EventArgs e)
        {
            await this.RefreshFiltersAsync(false, this.navigationParameters).ConfigureAwait(false);
        }

        [NotNull]
        public IEnumerable<IFilterControlViewModel> FilterControlViewModels
        {
            get
            {
                return this.filterControlViewModels;
            }

            private set
            {
                this.SetProperty(ref this.filterControlViewModels, value);
            }
        }

        /// <summary>
        /// Null until the first refresh fills it; later refreshes reuse the same ordered list.
        /// </summary>
        private IEnumerable<IFilterControlViewModel> filterControlViewModels;

        [NotNull]
        public ObservableCollection<ActionBarTileViewModel> NavigationItems
        {
            get
            {
                return this.navigationItems;
            }

            private set
            {
                this.SetProperty(ref this.navigationItems, value);
            }
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, [NotNull] INavigationParameters parameters)
        {
            Guard.ArgumentNotNull(parameters, nameof(parameters));
            if (isFirstTimeInitialization)
            {
                this.IsBusy = true;
            }

            await this.LoadTitleAsync().ConfigureAwait(false);

            // Only forward navigations replace the stored parameters, so coming back to this page
            // keeps the parameters of the original visit for later refreshes and resets.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                this.navigationParameters = parameters;
            }

            await this.RefreshFiltersAsync(isFirstTimeInitialization, parameters).ConfigureAwait(false);

            if (isFirstTimeInitialization)
            {
                this.IsBusy = false;
            }
        }

        private async Task RefreshFiltersAsync(bool isFirstTimeInitialization, [NotNull] INavigationParameters parameters)
        {
            // The first refresh creates the action tiles, and later refreshes rebuild them and
            // merge them into the existing collection.
            if (this.NavigationItems == null)
            {
                var iAsyncCommand = await this.CreateNavigationAsync().ConfigureAwait(false);

                this.NavigationItems = iAsyncCommand;
            }
            else
            {
                await this.UdpdateNavigationAsync().ConfigureAwait(false);
            }

            
            if (this.FilterControlViewModels == null)
            {
                // The visible controls are chosen once: they are ordered by the position of their
                // filter type in the configured order, then limited to the possible filters. A
                // type missing from the order gets index -1 and sorts first.
                var possibleFilters =  await this.filterSelectionProvider.GetPossibleFiltersAsync().ConfigureAwait(false);
                var filterTypeOrder = await this.orderProvider.GetFilterTypeOrderAsync().ConfigureAwait(false);
                FilterControlViewModels = this
                    .unorderedFilterControlViewModels
                    .OrderBy(c => filterTypeOrder.IndexOf(c.FilterType))
                    .Where(c => possibleFilters.Contains(c.FilterType)).ToList();
            }

            // Every visible control loads on each refresh, one after another, with the same
            // first-load flag and parameters.
            foreach (var filterControlViewModel in this.FilterControlViewModels)
            {
                await filterControlViewModel.LoadDataAsync(isFirstTimeInitialization, parameters).ConfigureAwait(false);
            }

            // Runs last so that the enabled states and the show-results text reflect the controls
            // just loaded.
            await this.ReevaluateNavigationItemStateAsync().ConfigureAwait(false);
        }

        private async Task LoadTitleAsync()
        {
            var title = await this.filterService.GetFirstFilterLevelTitleAsync(this.translationProvider).ConfigureAwait(false);

            this.Title = title;
        }

        private async Task UdpdateNavigationAsync()
        {
            var list = await this.CreateNavigationAsync().ConfigureAwait(false);

            // Tiles are matched by action type, and CopyTo carries the new values onto the
            // existing tile objects in the bound collection.
            ObservableCollectionUpdater.UpdateCollection(this.NavigationItems, list, c => c.Type, null, (source, target) => source.CopyTo(target, true));
        }

        private async Task<ObservableCollection<ActionBarTileViewModel>> CreateNavigationAsync()
        {
            var navigations = new ObservableCollection<ActionBarTileViewModel>();

            var resetFilterTileViewModel = new ActionBarTileViewModel
                                           {
                                               Type = EActionType.ResetFilter,
                                               Text = this.translationProvider.GetApplicationTranslation("FilterOverview_Action_Reset"),
                                               IconKey = "Reset_filter",
                                               SelectedCommand = new AsyncCommand(this.ResetFiltersAsync)
                                           };

            navigations.Add(resetFilterTileViewModel);

            var saveFilterTileViewModel = new ActionBarTileViewModel
                                          {
                                              Type = EActionType.SaveFilter,
                                              Text = this.translationProvider.GetApplicationTranslation("FilterOverview_Action_Save"),
                                              IconKey = "Save_query",
                                              SelectedCommand = new AsyncCommand(this.SaveFilterProfileAsync)
                                          };

            navigations.Add(saveFilterTileViewModel);

            // Only this tile awaits its text, because the label depends on the view mode and,
            // outside the interactive table, on the current match count.
            var showResultTileViewModel = new ActionBarTileViewModel
                                          {
                                              Type = EActionType.ShowResult,
                                              Text = await this.GetShowResultTextAsync().ConfigureAwait(false),
                                              IconKey = "Show_results",
                                              SelectedCommand = new AsyncCommand(this.ShowResults, this)
                                          };

            navigations.Add(showResultTileViewModel);

            return navigations;
        }

        private async Task ResetFiltersAsync()
        {
            // The tiles are disabled first so they cannot be tapped again while the clear and
            // reload run; ReevaluateNavigationItemStateAsync sets them again at the end of the
            // reload.
            this.DisableNavigationItems();

            // Material state and process sequence are the level 1 choices, passed here as the
            // types to persist through the reset.
            var filterTypesToPersist = new List<EFilterType> { EFilterType.MaterialState, EFilterType.ProcessSequence };
            await this.filterProfileUiService.ClearCurrentFilterProfileAsync(filterTypesToPersist).ConfigureAwait(false);

            // Reloads with the stored parameters, passing false so no busy state is shown.
            await this.LoadDataAsync(false, this.navigationParameters).ConfigureAwait(false);
        }

        private void DisableNavigationItems()
        {
            foreach (var actionBarTileViewModel in this.NavigationItems)
            {
                actionBarTileViewModel.IsEnabled = false;
            }
        }

        private async Task ReevaluateNavigationItemStateAsync()
        {
            await this.SetShowResultTextAsync().ConfigureAwait(false);

            var isAnyStatisticAvailable = await this.DetermineIfShowResultButtonIsEnabledAsync().ConfigureAwait(false);

            var filterTypesToPersist = new List<EFilterType> { EFilterType.MaterialState, EFilterType.ProcessSequence };
            // The reset tile is enabled when the service reports a filter set, given the level 1
            // types and MaterialBlendFilterChecker.IsDefaultMaterialBlendFilter.
            var isAnyFilterSet = await this.filterService.IsAnyFilterSetAsync(
                    filterTypesToPersist,
                    MaterialBlendFilterChecker.IsDefaultMaterialBlendFilter)
                .ConfigureAwait(false);
            // The profile is marked fully defined exactly when results can be shown.
            await this.filterProfileUiService.SetCurrentFilterProfileIsFullyDefinedAsync(isAnyStatisticAvailable).ConfigureAwait(false);

            // Single requires exactly one tile of each action type, which CreateNavigationAsync
            // provides.
            this.NavigationItems.Single(c => c.Type == EActionType.ResetFilter).IsEnabled = isAnyFilterSet;

            this.NavigationItems.Single(c => c.Type == EActionType.SaveFilter).IsEnabled = isAnyStatisticAvailable;

            this.NavigationItems.Single(c => c.Type == EActionType.ShowResult).IsEnabled = isAnyStatisticAvailable;
        }

        private async Task<bool> DetermineIfShowResultButtonIsEnabledAsync()
        {
            // Counts the statistics that match the product and product characteristic filters.
            var filterTypesToPersist = new List<EFilterType> { EFilterType.BrirefenProduct, EFilterType.BrirefenProductCharacteristic };
            var numberOfMatchingStatistics =
                await this.filterService.GetNumberOfMatchingStatisticsAsync(filterTypesToPersist).ConfigureAwait(false);

            switch (this.CurrentViewMode)
            {
                case EViewMode.InteractiveTable:
                    {
                        // In the interactive table every visible control must either have no
                        // values to choose from or be set and fully qualified. For example, one
                        // control without values, one that is set and qualified, and 3 matches
                        // give true.
                        var allFilterControlsAreSetOrFullyQualified = this.FilterControlViewModels.All(f => !f.HasFilterValues || f.IsFilterSetAndFullyQualified);

                        return (numberOfMatchingStatistics > 0) && allFilterControlsAreSetOrFullyQualified;
                    }

                case EViewMode.ChartAndTable:
                case EViewMode.Processing:
                    {
                        return numberOfMatchingStatistics > 0;
                    }

                default:
                    // Any other view mode throws, so this page supports only the three modes
                    // above.
                    throw new InvalidOperationException("Unsupported view mode.");
            }
        }

        private async Task SetShowResultTextAsync()
        {
            var showResultText = await this.GetShowResultTextAsync().ConfigureAwait(false);

            this.NavigationItems.Single(c => c.Type == EActionType.ShowResult).Text = showResultText;
        }

        private async Task<string> GetShowResultTextAsync()
        {
            string showResultText;

            // The interactive table shows a fixed label. The other modes insert the match count
            // into the translated format, so with 12 matches the {0} placeholder becomes 12.
            if (this.CurrentViewMode == EViewMode.InteractiveTable)
            {
                showResultText = this.translationProvider.GetApplicationTranslation("FilterOverview_Action_ShowResultsForInteractiveTable");
            }
            else
            {
                var filterTypes = new List<EFilterType> { EFilterType.BrirefenProduct, EFilterType.BrirefenProductCharacteristic };
                var numberOfMatchingStatistic =
                    await this.filterService.GetNumberOfMatchingStatisticsAsync(filterTypes).ConfigureAwait(false);

                showResultText = this.translationProvider.GetApplicationTranslation("FilterOverview_Action_ShowResultsForCharts");
                showResultText = string.Format(CultureInfo.InvariantCulture, showResultText, numberOfMatchingStatistic);
            }

            return showResultText;
        }

        private async Task SaveFilterProfileAsync()
        {
            // The title is read again from the filter service only after a successful save.
            var saved = await this.filterProfileUiService.SaveCurrentFilterProfileAsync().ConfigureAwait(false);
            if (saved)
            {
                await this.LoadTitleAsync().ConfigureAwait(false);
            }
        }

        private async Task ShowResults()
        {
            var filterTypes = new List<EFilterType> { EFilterType.BrirefenProduct, EFilterType.BrirefenProductCharacteristic };
            var numberOfMatchingStatistics = await this.filterService.GetNumberOfMatchingStatisticsAsync(filterTypes).ConfigureAwait(false);
            // The show-results event is recorded together with the view mode and the number of
            // matching statistics.
            this.Metrics.TrackShowResultsEvent(this.ViewModeService.CurrentViewMode, numberOfMatchingStatistics);

            // The target page is derived from the current view mode.
            var navigationServiceParameter = this.CurrentViewMode.GetPage();
            await this.NavigationService.NavigateWithoutAnimationAsync(navigationServiceParameter).ConfigureAwait(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only managed cleanup is needed: the handlers are removed from every injected
            // control, whether shown or not.
            if (disposing)
            {
                foreach (var f in this.unorderedFilterControlViewModels)
                {
                    f.FilterChanged -= this.OnFilterChanged;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Suppresses finalization because all the cleanup has already run through
            // Dispose(true).
            GC.SuppressFinalize(this);
        }
    }
}
