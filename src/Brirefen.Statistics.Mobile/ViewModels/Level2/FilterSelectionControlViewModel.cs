/*
 * Presents one filter type as a set of selectable tiles and keeps them in step with the filter
 * service's single value for that type. LoadDataAsync sets the translated title. On the first load
 * it builds the tile collection; on later loads it merges fresh tiles into the existing collection
 * by key. Each tile's command toggles its value in the service, updates the selection flags on the
 * tiles, and then raises FilterChanged so the owner can react.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Helpers;

namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    public class FilterSelectionControlViewModel : BindableBase, IFilterControlViewModel, ILoadable
    {
        private readonly ITranslationProvider translationProvider;
        private readonly IFilterValueProvider filterValueProvider;
        private readonly IFilterService filterService;

        public FilterSelectionControlViewModel(ITranslationProvider translationProvider, IFilterValueProvider filterValueProvider, IFilterService filterService, EFilterType filterType)
        {
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(filterValueProvider, nameof(filterValueProvider));
            Guard.ArgumentNotNull(filterService, nameof(filterService));

            this.translationProvider = translationProvider;
            this.filterValueProvider = filterValueProvider;
            this.filterService = filterService;
            FilterType = filterType;
        }

        public EFilterType FilterType { get; }

        private ObservableCollection<FilterTileViewModel> filterValueItems;

        public ObservableCollection<FilterTileViewModel> FilterValueItems
        {
            get { return filterValueItems; }
            private set { SetProperty(ref filterValueItems, value); }
        }

        public bool HasFilterValues
        {
            // Computed from the collection, so it is raised manually whenever the collection is
            // replaced or may have changed between empty and non-empty.
            get { return FilterValueItems != null && FilterValueItems.Any(); }
        }

        public bool IsFilterSetAndFullyQualified
        {
            // A lone option counts as qualified even when it is unselected. This reads
            // FilterValueItems without a null check, so it is meaningful only after LoadDataAsync
            // has built the tiles.
            get { return FilterValueItems.Any(c => c.IsSelected) || FilterValueItems.Count == 1; }
        }

        private string title;

        public string Title
        {
            get { return title; }
            private set { SetProperty(ref title, value); }
        }

        public async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            // The title is refreshed on every load, not only the first.
            Title = translationProvider.GetFilterNameByType(FilterType);
            if (isFirstTimeInitialization)
            {
                // The first load replaces the whole collection. Later loads merge into it instead,
                // so the collection bound in the view stays the same instance.
                var items = await CreateFilterValueItemsAsync(FilterType).ConfigureAwait(false);
                FilterValueItems = items;
                RaisePropertyChanged(nameof(HasFilterValues));
            }
            else
            {
                // The flag is captured before the merge. The notification is raised only when the
                // merge returns true and the empty or non-empty state actually flipped.
                var hasFilterValues = HasFilterValues;
                if (await UpdateFilterValueItems(FilterType).ConfigureAwait(false)
                    && HasFilterValues != hasFilterValues)
                {
                    RaisePropertyChanged(nameof(HasFilterValues));
                }
            }
        }

        private async Task<bool> UpdateFilterValueItems(EFilterType filterType)
        {
            var items = await CreateFilterValueItemsAsync(filterType).ConfigureAwait(false);
            // Tiles are matched by Key. Each matching tile receives the new tile's fields through
            // CopyTo with false as its second argument. The boolean result gates the
            // HasFilterValues check in LoadDataAsync.
            return ObservableCollectionUpdater.UpdateCollection(
                existingCollection: this.FilterValueItems,
                newCollection: items,
                keySelector: c => c.Key,
                compareFunction: null,
                copyMethod: (source, target) =>
                {
                    source.CopyTo(target, false);
                });
        }

        private async Task<ObservableCollection<FilterTileViewModel>> CreateFilterValueItemsAsync(EFilterType filterType)
        {
            // The filter's own type, YarnCount and Section are passed as the excluded filters for
            // this query.
            var items = await filterValueProvider.GetFilterItemsWithCurrentFilterAppliedAndExcludedFiltersAsync(filterType,
                new[] { filterType, EFilterType.YarnCount, EFilterType.Section }).ConfigureAwait(false);
            var singleFilterValue = await filterService.GetSingleFilterAsync(filterType).ConfigureAwait(false);
            var filterValueItems = new ObservableCollection<FilterTileViewModel>();
            foreach (var item in items)
            {
                // A tile starts selected when its original text equals the service's current value
                // under ordinal comparison. Key holds the untranslated text, so selection and
                // merging do not depend on the display language.
                FilterTileViewModel filterValueItem = new FilterTileViewModel
                {
                    Key = item.OriginalText,
                    Text = item.TranslatedText,
                    IconKey = item.IconKey,
                    SelectedCommand = CreateSelectedCommand(item, filterType),
                    IsSelected = string.Equals(singleFilterValue, item.OriginalText, StringComparison.Ordinal),
                    Type = filterType
                };

                filterValueItems.Add(filterValueItem);
            }

            return filterValueItems;
        }

        private IAsyncCommand CreateSelectedCommand(TranslatedItem item, EFilterType filterType)
        {
            // The command captures the item, so each tile toggles its own original value.
            return new AsyncCommand(async () =>
            {
                var filterValue = item.OriginalText;
                // Tapping the selected tile clears the filter; tapping any other tile makes its
                // value the single filter and deselects the rest. The service is updated before
                // the tile flags, so if that call throws, the flags stay as they were and
                // FilterChanged is not raised.
                var selectedFilterValueItem = FilterValueItems.SingleOrDefault(fvi => fvi.IsSelected && string.Equals(fvi.Key, filterValue, StringComparison.Ordinal));
                if (selectedFilterValueItem != null)
                {
                    await filterService.RemoveFilterAsync(filterType).ConfigureAwait(false);
                    selectedFilterValueItem.IsSelected = false;
                }
                else
                {
                    await filterService.SetSingleFilterAsync(filterType, filterValue).ConfigureAwait(false);
                    foreach (var fvi in FilterValueItems)
                    {
                        fvi.IsSelected = string.Equals(fvi.Key, filterValue, StringComparison.Ordinal);
                    }
                }

                // Raised after either branch, whether the filter was cleared or set.
                OnFilterChanged();
            });
        }

        public event EventHandler<EventArgs> FilterChanged;

        private void OnFilterChanged()
        {
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
