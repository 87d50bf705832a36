/*
 * Backs the first filter level page, which shows one tile per value of a single filter type and
 * lets the user pick one. LoadDataAsync picks that filter type from the current view mode:
 * material state for the two table modes and process sequence for processing. It then builds the
 * tiles and either assigns them or merges them into the existing collection by key. A tile shows
 * as selected only when the stored filter profile belongs to the same view mode. Tapping a tile
 * stores its value as the single filter for its type, first clearing the profile if the value was
 * not already selected, and then opens the level 2 filter overview.
 */
namespace Brirefen.Statistics.Mobile.ViewModels.Level1
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using FFImageLoading.Svg.Forms;
    using FFImageLoading.Forms;
    using JetBrains.Annotations;
    using Prism.Navigation;
    using Brirefen.Statistics.Core.Contract;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Core.Contract.Services;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Extensions;
    using Brirefen.Statistics.Mobile.Helpers;
    using Brirefen.Statistics.Mobile.Services;

    public class Level1FilterOverviewPageViewModel : ViewModelBase
    {
        private readonly IFilterService filterService;
        private readonly IFilterValueProvider filterValueProvider;
        private readonly IFilterProfileUiService filterProfileUiService;

        private ObservableCollection<FilterTileViewModel> filterItems;

        public ObservableCollection<FilterTileViewModel> FilterItems
        {
            get
            {
                return this.filterItems;
            }

            private set
            {
                this.SetProperty(ref this.filterItems, value);
            }
        }

        /// <summary>
        /// Opens the filter profiles page without animation.
        /// </summary>
        [NotNull]
        public IAsyncCommand NavigateToFilterProfilesCommand { get; }

        /// <summary>The context actions of the page: none before a level 1 filter is chosen.</summary>
        public ObservableCollection<ActionBarTileViewModel> NavigationItems { get; } = new ObservableCollection<ActionBarTileViewModel>();

        public Level1FilterOverviewPageViewModel(
            [NotNull] IIconService iconService,
            [NotNull] INavigationService navigationService,
            [NotNull] IUserDialogService userDialogService,
            [NotNull] IFilterService filterService,
            [NotNull] IFilterValueProvider filterValueProvider,
            [NotNull] IFilterProfileUiService filterProfileUiService,
            [NotNull] IMetrics metrics,
            [NotNull] ILoggerFactory loggerFactory,
            [NotNull] IViewModeService viewModeService)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(filterService, nameof(filterService));
            Guard.ArgumentNotNull(filterValueProvider, nameof(filterValueProvider));
            Guard.ArgumentNotNull(filterProfileUiService, nameof(filterProfileUiService));

            this.filterService = filterService;
            this.filterValueProvider = filterValueProvider;
            this.filterProfileUiService = filterProfileUiService;

            // This is a start page with no way back; the busy flag stays set until the first load
            // completes.
            this.CanGoBack = false;
            this.IsBusy = true;

            this.NavigateToFilterProfilesCommand = new AsyncCommand(this.NavigateToFilterProfilesAsync);
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, [NotNull] INavigationParameters parameters)
        {
            // Busy is toggled only on the first load, so later refreshes update the tiles without
            // showing the busy state.
            if (isFirstTimeInitialization)
            {
                this.IsBusy = true;
            }

            ObservableCollection<FilterTileViewModel> items;

            switch (this.CurrentViewMode)
            {
                case EViewMode.InteractiveTable:
                case EViewMode.ChartAndTable:
                    {
                        items = await this.CreateFilterValueItems(EFilterType.MaterialState).ConfigureAwait(false);

                        break;
                    }

                case EViewMode.Processing:
                    {
                        items = await this.CreateFilterValueItems(EFilterType.ProcessSequence).ConfigureAwait(false);

                        break;
                    }

                default:
                    // Any other view mode throws, so this page works only in the three modes
                    // handled above.
                    throw new NotSupportedException($"The view mode '{this.CurrentViewMode}' is not supported.");
            }

            // The first load assigns the collection. Later loads hand the existing collection and
            // the new tiles to ObservableCollectionUpdater, matched by Key, with CopyTo carrying
            // tile data onto the matched entries instead of replacing the collection that views
            // are bound to.
            if (this.FilterItems == null)
            {
                this.FilterItems = items;
            }
            else
            {
                ObservableCollectionUpdater.UpdateCollection(this.FilterItems, items, c => c.Key, null, (source, target) => source.CopyTo(target, false));
            }

            if (isFirstTimeInitialization)
            {
                this.IsBusy = false;
            }
        }

        private async Task<ObservableCollection<FilterTileViewModel>> CreateFilterValueItems(EFilterType filterType)
        {
            var items = await this.filterValueProvider.GetFilterItemsAsync(filterType).ConfigureAwait(false);
            // Stays null unless the saved profile belongs to this view mode, and in that case the
            // tiles are normally all unselected.
            string selectedItem = null;

            var filterProfileViewMode = await this.filterProfileUiService.GetCurrentFilterProfileViewModeAsync().ConfigureAwait(false);
            // A profile saved under a different view mode must not preselect a tile on this page.
            if (filterProfileViewMode == this.CurrentViewMode)
            {
                selectedItem = await this.filterService.GetSingleFilterAsync(filterType).ConfigureAwait(false);
            }

            var list = new ObservableCollection<FilterTileViewModel>();
            foreach (var item in items)
            {
                // Key holds the untranslated text and is used both for the merge and for matching
                // the stored selection, while Text is the translated label shown to the user.
                var filterItem = new FilterTileViewModel
                                 {
                                     Key = item.OriginalText,
                                     Text = item.TranslatedText,
                                     IconKey = item.IconKey, 
                                     SelectedCommand = this.CreateSelectedCommand(item, filterType),
                                     IsSelected = string.Equals(selectedItem, item.OriginalText, StringComparison.Ordinal),
                                     Type = filterType
                                 };
                list.Add(filterItem);
            }

            return list;
        }

        private IAsyncCommand CreateSelectedCommand([NotNull] TranslatedItem item, EFilterType filterType)
        {
            return new AsyncCommand(
                async () =>
                {
                    string filterValue = item.OriginalText;

                    // True when the tapped value has a tile that is not currently selected, which
                    // means the user is switching to a different value.
                    var isNotSelectedFilterValue = this.FilterItems.Any(fi => string.Equals(fi.Key, filterValue, StringComparison.Ordinal) && !fi.IsSelected);
                    if (isNotSelectedFilterValue)
                    {
                        // An empty list is passed here, whereas the level 2 reset passes material
                        // state and process sequence as the types to persist.
                        await this.filterProfileUiService.ClearCurrentFilterProfileAsync(new System.Collections.Generic.List<EFilterType>()).ConfigureAwait(false);

                        // The profile is tagged with this view mode so that the tapped value is
                        // found as selected when the page loads again.
                        await this.filterProfileUiService.SetCurrentFilterProfileViewModeAsync(this.CurrentViewMode).ConfigureAwait(false);
                    }

                    // Runs on every tap, including a tap on the value that is already selected, in
                    // which case the existing profile stays as it is.
                    await this.filterService.SetSingleFilterAsync(filterType, filterValue).ConfigureAwait(false);

                    // After the filter is stored, the user continues to the level 2 overview for
                    // further filters.
                    await this.NavigationService.NavigateWithoutAnimationAsync(nameof(EPage.Level2FilterOverview)).ConfigureAwait(false);
                });
        }

        private async Task NavigateToFilterProfilesAsync()
        {
            await this.NavigationService.NavigateWithoutAnimationAsync(nameof(EPage.FilterProfiles)).ConfigureAwait(false);
        }
    }
}
