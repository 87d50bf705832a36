/*
 * Extension methods that write and read the Prism navigation parameters for a multi-select list
 * page. One overload sends the page title, the items to show and whether an all-selection option
 * appears. The other sends back the chosen items under a separate key. Each getter reads its value
 * back by the same private key.
 */
using System.Collections.Generic;

using Prism.Navigation;

using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.NavigationParameter
{
    public static class GenericListMultiSelectorNavigationParameter
    {
        private const string PageTitleKey = "pageTitle";
        private const string ViewModelsKey = "viewModels";
        private const string SelectedViewModelsKey = "selectedViewModels";
        private const string WithAllSelection = "withAllSelection";

        /// <summary>
        /// Called on the title string; the three values go in under three distinct keys, which the
        /// getters below read back.
        /// </summary>
        public static INavigationParameters ToNavigationParameter(
            this string pageTitle,
            bool withAllSelection,
            IEnumerable<GenericListCheckableItemViewModel> viewModels)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add(PageTitleKey, pageTitle);
            navigationParameters.Add(ViewModelsKey, viewModels);
            navigationParameters.Add(WithAllSelection, withAllSelection);
            return navigationParameters;
        }

        /// <summary>
        /// Uses only the selected-items key, so the returned selection never collides with the
        /// items passed when the page was opened.
        /// </summary>
        public static INavigationParameters ToNavigationParameter(this IEnumerable<GenericListCheckableItemViewModel> viewModels)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add(SelectedViewModelsKey, viewModels);
            return navigationParameters;
        }

        public static IEnumerable<GenericListCheckableItemViewModel> GetGenericListCheckableItemViewModels(this INavigationParameters navigationParameters)
        {
            return (IEnumerable<GenericListCheckableItemViewModel>)navigationParameters[ViewModelsKey];
        }

        public static string GetGenericListMultiSelectorTitle(this INavigationParameters navigationParameters)
        {
            return (string)navigationParameters[PageTitleKey];
        }

        public static bool GetGenericListMultiSelectorWithAllSelectionOption(this INavigationParameters navigationParameters)
        {
            return (bool)navigationParameters[WithAllSelection];
        }

        public static IEnumerable<GenericListCheckableItemViewModel> GetSelectedGenericListCheckableItemViewModel(this INavigationParameters navigationParameters)
        {
            // Unlike the direct casts above, as yields null instead of throwing when the stored
            // value is another type.
            return navigationParameters[SelectedViewModelsKey] as IEnumerable<GenericListCheckableItemViewModel>;
        }
    }
}
