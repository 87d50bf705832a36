using System.Collections.Generic;
using Prism.Navigation;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.NavigationParameter
{
    /// <summary>
    /// Static extensional helper class, which encapsulates creation and getter calls for navigation parameters for generic list selector's pages.
    /// </summary>
    public static class GenericListSelectorNavigationParameter
    {
        private const string PageTitleKey = "pageTitle";
        private const string ViewModelsKey = "viewModels";
        private const string SelectedViewModelKey = "selectedViewModel";

        /// <summary>
        /// Creates navigation parameter from generic list items.
        /// </summary>
        /// <param name="pageTitle">Title of the page.</param>
        /// <param name="viewModels">View models to edit.</param>
        /// <returns>Navigation parameter.</returns>
        public static INavigationParameters ToNavigationParameter(this string pageTitle, IEnumerable<GenericListItemViewModel> viewModels)
        {
            var result = new NavigationParameters();

            // The title and the list are sent together. Their getters read both keys back.
            result.Add(PageTitleKey, pageTitle);
            result.Add(ViewModelsKey, viewModels);

            return result;
        }

        /// <summary>
        /// Creates navigation parameter from generic list item.
        /// </summary>
        /// <param name="viewModel">View model to edit.</param>
        /// <returns>Navigation parameter.</returns>
        public static INavigationParameters ToNavigationParameter(this GenericListItemViewModel viewModel)
        {
            // The result set carries only the picked item, under its own key.
            return new NavigationParameters { { SelectedViewModelKey, viewModel } };
        }

        /// <summary>
        /// Returns generic list item view models from navigation parameters.
        /// </summary>
        /// <param name="navigationParameters">The navigation parameters.</param>
        public static IEnumerable<GenericListItemViewModel> GetGenericListItemViewModels(this INavigationParameters navigationParameters)
        {
            // Uses as plus an explicit check, so a missing or wrongly typed value fails here with
            // a clear message instead of later as a null reference.
            var result = navigationParameters[ViewModelsKey] as IEnumerable<GenericListItemViewModel>;

            if (result == null)
            {
                throw new System.InvalidOperationException("navigationParameters must contain viewModels");
            }

            return result;
        }

        /// <summary>
        /// Returns generic list selector's title from navigation parameters.
        /// </summary>
        /// <param name="navigationParameters">The navigation parameters.</param>
        public static string GetGenericListSelectorTitle(this INavigationParameters navigationParameters)
        {
            // This is a hard cast, so it throws InvalidCastException when the value is not a
            // string.
            return (string)navigationParameters[PageTitleKey];
        }

        /// <summary>
        /// Returns selected generic list item view models from navigation parameters.
        /// </summary>
        /// <param name="navigationParameters">The navigation parameters.</param>
        public static GenericListItemViewModel GetSelectedGenericListItemViewModel(this INavigationParameters navigationParameters)
        {
            // Gives null when the key is absent or not a GenericListItemViewModel.
            return navigationParameters[SelectedViewModelKey] as GenericListItemViewModel;
        }
    }
}
