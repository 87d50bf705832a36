/*
 * Holds the product and characteristic filter choices for a chart and opens selector pages to
 * change them. LoadDataAsync runs in a fixed order. On back navigation it first writes the choices
 * returned in the navigation parameters into the filter service. It then loads both lists of
 * available items and resolves the shown selection from the stored filters, pruning or removing
 * stored values that are no longer available. The two commands build selector items from the same
 * lists and tag them with the same Type constants and Dto values that LoadDataAsync later reads
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;

using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.NavigationParameter;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class BrirefenProductAndCharacteristicFilterViewModel : BindableBase, ILoadable
    {
        /// <summary>
        /// Type tags put on every selector item; the same strings are handed to the filter service
        /// when reading results back.
        /// </summary>
        public const string BrirefenProductType = "BrirefenProduct";
        public const string CharacteristicType = "Characteristic";
        /// <summary>
        /// Placeholder original text standing for "no product restriction". It is compared
        /// ordinally, so it must match exactly, and it is never written into the product filter.
        /// </summary>
        public const string BrirefenProductAllSelectionOption = "[AllBrirefenProducts]";
        private readonly IMetrics metrics;
        private readonly IFilterService filterService;
        private readonly IFilterValueProvider filterValueProvider;
        private readonly ITranslationProvider translationProvider;
        private readonly INavigationService navigationService;
        /// <summary>
        /// Both commands are created once in the constructor and exposed through read-only
        /// properties.
        /// </summary>
        private IAsyncCommand navigateToBrirefenProductSelectorCommand;
        private IAsyncCommand navigateToCharacteristicSelectorCommand;
        private TranslatedItemWithIconViewModel selectedBrirefenProduct;
        private MergedTranslatedItemWithIconViewModel selectedCharacteristic;
        private IList<TranslatedItemWithIcon> availableBrirefenProducts;
        private IList<TranslatedItemWithIcon> availableCharacteristics;
        private bool filterHasChanged;

        public IAsyncCommand NavigateToBrirefenProductSelectorCommand => navigateToBrirefenProductSelectorCommand;

        public IAsyncCommand NavigateToCharacteristicSelectorCommand => navigateToCharacteristicSelectorCommand;

        public TranslatedItemWithIconViewModel SelectedBrirefenProduct
        {
            get => selectedBrirefenProduct;
            set => SetProperty(ref selectedBrirefenProduct, value);
        }

        public MergedTranslatedItemWithIconViewModel SelectedCharacteristic
        {
            get => selectedCharacteristic;
            set => SetProperty(ref selectedCharacteristic, value);
        }

        public IList<TranslatedItemWithIcon> AvailableBrirefenProducts
        {
            get => availableBrirefenProducts;
            private set
            {
                // HasAvailableBrirefenProduct is computed from this list, so the view is told it
                // changed only when the list reference actually changes.
                if (SetProperty(ref availableBrirefenProducts, value))
                {
                    RaisePropertyChanged(nameof(HasAvailableBrirefenProduct));
                }
            }
        }

        public IList<TranslatedItemWithIcon> AvailableCharacteristics
        {
            get => availableCharacteristics;
            private set
            {
                if (SetProperty(ref availableCharacteristics, value))
                {
                    RaisePropertyChanged(nameof(HasAvailableCharacteristics));
                }
            }
        }

        /// <summary>
        /// True only with two or more items. With exactly one item the product is fixed
        /// automatically by GetSelectedBrirefenProductAsync, so there is nothing to choose; with
        /// zero items this is also false.
        /// </summary>
        public bool HasAvailableBrirefenProduct => availableBrirefenProducts != null && availableBrirefenProducts.Count > 1;

        public bool HasAvailableCharacteristics => availableCharacteristics != null && availableCharacteristics.Count > 1;

        public bool FilterHasChanged
        {
            get => filterHasChanged;
            private set => SetProperty(ref filterHasChanged, value);
        }

        public BrirefenProductAndCharacteristicFilterViewModel(IMetrics metrics, IFilterService filterService, IFilterValueProvider filterValueProvider, ITranslationProvider translationProvider, INavigationService navigationService)
        {
            Guard.ArgumentNotNull(metrics, nameof(metrics));
            Guard.ArgumentNotNull(filterService, nameof(filterService));
            Guard.ArgumentNotNull(filterValueProvider, nameof(filterValueProvider));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(navigationService, nameof(navigationService));

            this.metrics = metrics;
            this.filterService = filterService;
            this.filterValueProvider = filterValueProvider;
            this.translationProvider = translationProvider;
            this.navigationService = navigationService;

            navigateToBrirefenProductSelectorCommand = new AsyncCommand(NavigateToBrirefenProductSelectorAsync);
            navigateToCharacteristicSelectorCommand = new AsyncCommand(NavigateToCharacteristicSelectorAsync);
        }

        /// <summary>
        /// Expected to finish before either command runs, because the selector builders read the
        /// lists and SelectedBrirefenProduct without null checks.
        /// </summary>
        public async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            // Collects whether either filter write changed something; it stays false on every load
            // that is not a back navigation.
            var shouldUpdateContentIeFilterWasChanged = false;

            if (parameters?.GetNavigationMode() == NavigationMode.Back)
            {
                // The |= operator evaluates both awaits regardless of the first result, so the
                // characteristic filter is always applied as well. For example, false from the
                // product call and true from the characteristic call gives true.
                shouldUpdateContentIeFilterWasChanged |= await filterService.SetBrirefenProductFilterFromParametersAsync(BrirefenProductType, BrirefenProductAllSelectionOption, parameters).ConfigureAwait(false);
                shouldUpdateContentIeFilterWasChanged |= await filterService.SetCharacteristicFilterFromParametersAsync(CharacteristicType, parameters).ConfigureAwait(false);
            }

            FilterHasChanged = shouldUpdateContentIeFilterWasChanged;

            // The product list is fetched with both the product and characteristic filters
            // excluded, so neither choice narrows it. The characteristic list excludes only its
            // own filter, so the current product filter still narrows it.
            AvailableBrirefenProducts = await filterValueProvider.GetFilterItemsWithCurrentFilterAppliedAndExcludedFiltersAsync(EFilterType.BrirefenProduct, new List<EFilterType> { EFilterType.BrirefenProduct, EFilterType.BrirefenProductCharacteristic }).ConfigureAwait(false);
            AvailableCharacteristics = await filterValueProvider.GetFilterItemsWithCurrentFilterAppliedAndExcludedFiltersAsync(EFilterType.BrirefenProductCharacteristic, new List<EFilterType> { EFilterType.BrirefenProductCharacteristic }).ConfigureAwait(false);

            // Must follow the list assignments above, because both resolvers read
            // AvailableBrirefenProducts and AvailableCharacteristics.
            var brirefenProductViewModel = await GetSelectedBrirefenProductAsync().ConfigureAwait(false);
            SelectedBrirefenProduct = brirefenProductViewModel;

            var characteristicViewMode = await GetSelectedCharacteristicAsync().ConfigureAwait(false);
            SelectedCharacteristic = characteristicViewMode;

            // Reports the original texts of whichever characteristics ended up selected, including
            // an auto-selected single one.
            metrics.TrackSelectedCharacteristicEvent(SelectedCharacteristic.Items.Select(t => t.OriginalText));
        }

        private async Task<TranslatedItemWithIconViewModel> GetSelectedBrirefenProductAsync()
        {
            var selectedBrirefenProductViewModel = (TranslatedItemWithIconViewModel)null;

            var brirefenProductSet = false;

            var filteredBrirefenProduct = await filterService.GetSingleFilterAsync(EFilterType.BrirefenProduct).ConfigureAwait(false);
            if (filteredBrirefenProduct != null)
            {
                // SingleOrDefault throws if two available products share the same original text;
                // an ordinal match is required.
                var brirefenProduct = AvailableBrirefenProducts.SingleOrDefault(c => string.Equals(c.OriginalText, filteredBrirefenProduct, StringComparison.Ordinal));
                if (brirefenProduct != null)
                {
                    selectedBrirefenProductViewModel = brirefenProduct.ToViewModel();
                    brirefenProductSet = true;
                }
                else
                {
                    // The stored product no longer appears in the available list, so the filter is
                    // cleared and the default rules below decide.
                    await filterService.RemoveFilterAsync(EFilterType.BrirefenProduct).ConfigureAwait(false);
                }
            }

            //No BrirefenProduct filtered -> select the default BrirefenProduct
            if (!brirefenProductSet)
            {
                //if only one BrirefenProduct is available -> select this BrirefenProduct per default and update filter
                if (AvailableBrirefenProducts.Count == 1)
                {
                    // Example: the list holds only "X", so "X" is shown and also stored as the
                    // product filter; HasAvailableBrirefenProduct is false in this case.
                    var brirefenProduct = AvailableBrirefenProducts.Single();
                    selectedBrirefenProductViewModel = brirefenProduct.ToViewModel();
                    await filterService.SetSingleFilterAsync(EFilterType.BrirefenProduct, brirefenProduct.OriginalText).ConfigureAwait(false);
                }
                else
                {
                    // With zero or several products, the translated "all" entry carrying the
                    // placeholder text is shown and no filter is written.
                    selectedBrirefenProductViewModel = new TranslatedItemWithIconViewModel
                    {
                        TranslatedText = translationProvider.GetApplicationTranslation("Chart_FilterTextAll"),
                        OriginalText = BrirefenProductAllSelectionOption
                    };
                }
            }

            return selectedBrirefenProductViewModel;
        }

        private async Task<MergedTranslatedItemWithIconViewModel> GetSelectedCharacteristicAsync()
        {
            var selectedCharacteristicViewModel = (MergedTranslatedItemWithIconViewModel)null;

            var characteristicSet = false;

            var filteredCharacteristics = await filterService.GetMultiOrFilterAsync(EFilterType.BrirefenProductCharacteristic).ConfigureAwait(false);
            if (filteredCharacteristics != null && filteredCharacteristics.Any())
            {
                // Keeps only stored values that are still available; the result follows the order
                // of AvailableCharacteristics.
                var characteristics = AvailableCharacteristics.Where(c => filteredCharacteristics.Contains(c.OriginalText)).ToList();
                if (characteristics.Any())
                {
                    selectedCharacteristicViewModel = new MergedTranslatedItemWithIconViewModel(characteristics);
                    characteristicSet = true;

                    // Example: stored filter [A, B, C] with only A and C available gives selection
                    // A, C, and the filter is rewritten to [A, C] so it no longer contains B.
                    if (characteristics.Count != filteredCharacteristics.Count)
                    {
                        var filteredCharacteristicOriginalValue = characteristics.Select(c => c.OriginalText).ToList();
                        await filterService.SetMultiOrFilterAsync(EFilterType.BrirefenProductCharacteristic, filteredCharacteristicOriginalValue).ConfigureAwait(false);
                    }
                }
                else
                {
                    // None of the stored characteristics is still available, so the whole
                    // characteristic filter is removed.
                    await filterService.RemoveFilterAsync(EFilterType.BrirefenProductCharacteristic).ConfigureAwait(false);
                }
            }
            
            //No Characteristic filtered → select the default characteristic
            if (!characteristicSet)
            {
                //if only one characteristic is available → select this characteristic per default and update filter
                if (AvailableCharacteristics.Count == 1)
                {
                    var characteristic = AvailableCharacteristics.Single();
                    // A single available characteristic is both shown and stored as a one-element
                    // OR filter.
                    selectedCharacteristicViewModel = new MergedTranslatedItemWithIconViewModel(new List<TranslatedItemWithIcon> { characteristic });
                    await filterService.SetMultiOrFilterAsync(EFilterType.BrirefenProductCharacteristic, new List<string> { characteristic.OriginalText }).ConfigureAwait(false);
                }
                else
                {
                    // The "all" selection is built from the translated text alone, and the
                    // characteristic filter is left unset.
                    selectedCharacteristicViewModel = new MergedTranslatedItemWithIconViewModel(translationProvider.GetApplicationTranslation("Chart_FilterTextAll"));
                }
            }

            return selectedCharacteristicViewModel;
        }

        private async Task NavigateToBrirefenProductSelectorAsync()
        {
            var uiTitle = translationProvider.GetApplicationTranslation("Chart_BrirefenProductFilterTitle");
            var uiItemsFromDataConversion = new List<GenericListItemViewModel>();

            // Erster Eintrag -> alle BrirefenProducts
            var allProductsItem = new GenericListItemViewModel
            {
                Name = translationProvider.GetApplicationTranslation("Chart_FilterTextAll"),
                Type = BrirefenProductType,
                Dto = BrirefenProductAllSelectionOption,
                IsSelected = string.Equals(selectedBrirefenProduct.OriginalText, BrirefenProductAllSelectionOption, StringComparison.Ordinal)
            };
            // The "all" entry always comes first and is checked when the current selection carries
            // the placeholder text.
            uiItemsFromDataConversion.Add(allProductsItem);

            foreach (var brirefenProduct in AvailableBrirefenProducts)
            {
                var isSelected = string.Equals(brirefenProduct.OriginalText, selectedBrirefenProduct.OriginalText, StringComparison.Ordinal);
                // The selected product gets the active variant of its icon, and every other
                // product gets the enabled variant.
                var iconKey = isSelected ? brirefenProduct.IconKey.ToActiveIcon() : brirefenProduct.IconKey.ToEnabledIcon();

                var item = new GenericListItemViewModel
                {
                    Name = brirefenProduct.TranslatedText,
                    IsSelected = isSelected,
                    Type = BrirefenProductType,
                    Dto = brirefenProduct.OriginalText,
                    IconKey = iconKey
                };
                uiItemsFromDataConversion.Add(item);
            }

            // Single-choice list: each item's Dto is the original text, or the placeholder for
            // "all".
            var navigationParameters = uiTitle.ToNavigationParameter(uiItemsFromDataConversion);
            await navigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", navigationParameters).ConfigureAwait(false);
        }

        private async Task NavigateToCharacteristicSelectorAsync()
        {
            var uiTitle = translationProvider.GetApplicationTranslation("Chart_CharacteristicFilterTitle");
            var uiItemsFromDataConversion = new List<GenericListCheckableItemViewModel>();

            // A null selection gives an empty list, so no item starts checked. Unlike the product
            // selector, no "all" entry is added here.
            var selectedCharacteristicsOriginalText = selectedCharacteristic?.Items.Select(c => c.OriginalText) ?? new List<string>();
            foreach (var characteristic in AvailableCharacteristics)
            {
                var isSelected = selectedCharacteristicsOriginalText.Contains(characteristic.OriginalText);
                var item = new GenericListCheckableItemViewModel
                {
                    Name = characteristic.TranslatedText,
                    IsSelected = isSelected,
                    Type = CharacteristicType,
                    Dto = characteristic.OriginalText,
                    IconKey = characteristic.IconKey
                };
                uiItemsFromDataConversion.Add(item);
            }

            // Same item shape as the product selector, but with the checkable item type and sent
            // to the multi-select page.
            var navigationParameters = uiTitle.ToNavigationParameter(true, uiItemsFromDataConversion);
            await navigationService.NavigateWithoutAnimationAsync("GenericListMultiSelectorPage", navigationParameters).ConfigureAwait(false);
        }
    }
}
