/*
 * Applies selections made on generic list pages to the filter service, and builds a title from the
 * current filters. Both setters compare the selected item's Type with the expected type using an
 * ordinal comparison. They return false without touching any filter when it does not match, and
 * true once they have changed the filters. A product change always clears the characteristic
 * filter as well.
 */
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Mobile.NavigationParameter;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class FilterServiceExtensions
    {
        public static async Task<bool> SetBrirefenProductFilterFromParametersAsync(this IFilterService filterService, string brirefenProductType, string allWildcard, INavigationParameters navigationParameters)
        {
            // This is null when the parameters hold no GenericListItemViewModel under the selected
            // key, and the null-conditional then gives a null Type that does not match a non-null
            // product type.
            var selectedBrirefenProduct = navigationParameters.GetSelectedGenericListItemViewModel();

            if (string.Equals(selectedBrirefenProduct?.Type, brirefenProductType, System.StringComparison.Ordinal))
            {
                // Dto must be a string or null here, because any other type makes this cast throw
                // InvalidCastException.
                var selectedBrirefenProductDto = (string)selectedBrirefenProduct.Dto;

                // Choosing the wildcard value removes the product filter instead of filtering on
                // the wildcard text.
                if (string.Equals(selectedBrirefenProductDto, allWildcard, System.StringComparison.Ordinal))
                {
                    await filterService.RemoveFilterAsync(EFilterType.BrirefenProduct).ConfigureAwait(false);
                }
                else
                {
                    await filterService.SetSingleFilterAsync(EFilterType.BrirefenProduct, selectedBrirefenProductDto).ConfigureAwait(false);
                }

                // Every product change, wildcard included, also drops the characteristic filter,
                // so no characteristic selection made under the previous product stays applied.
                await filterService.RemoveFilterAsync(EFilterType.BrirefenProductCharacteristic).ConfigureAwait(false);
                return true;
            }

            return false;
        }

        public static async Task<bool> SetCharacteristicFilterFromParametersAsync(this IFilterService filterService, string characteristicType, INavigationParameters navigationParameters)
        {
            var selectedCharacteristics = navigationParameters.GetSelectedGenericListCheckableItemViewModel();

            // All returns true for an empty list, so an empty selection passes this check and ends
            // in RemoveFilterAsync below. If any item has another type, the method returns false
            // and changes nothing.
            if (selectedCharacteristics != null && selectedCharacteristics.All(c => string.Equals(c.Type, characteristicType, System.StringComparison.Ordinal)))
            {
                var selectedDtos = selectedCharacteristics.Select(c => (string)c.Dto).ToList();

                if (selectedDtos.Any())
                {
                    await filterService.SetMultiOrFilterAsync(EFilterType.BrirefenProductCharacteristic, selectedDtos).ConfigureAwait(false);
                }
                else
                {
                    await filterService.RemoveFilterAsync(EFilterType.BrirefenProductCharacteristic).ConfigureAwait(false);
                }

                return true;
            }

            return false;
        }

        public static async Task<string> GetFirstFilterLevelTitleAsync(this IFilterService filterService, ITranslationProvider translationProvider)
        {
            var filters = await filterService.GetFiltersAsync().ConfigureAwait(false);

            // TryGetValue leaves the out value at its default when the key is absent.
            // MaterialState therefore takes precedence, and the ProcessSequence translation is
            // used whenever it is missing, even if that value is missing too.
            filters.TryGetValue(EFilterType.MaterialState, out var machineGroup);
            filters.TryGetValue(EFilterType.ProcessSequence, out var processSequenceType);

            return machineGroup != null
                       ? translationProvider.GetMaterialStateGroupTranslation(machineGroup)
                       : translationProvider.GetProcessSequenceTypeTranslation(processSequenceType);
        }
    }
}
