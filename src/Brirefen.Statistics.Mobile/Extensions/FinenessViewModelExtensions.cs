using System.Collections.Generic;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Extension methods for fineness ranges.
    /// </summary>
    public static class FinenessViewModelExtensions
    {
        /// <summary>
        /// Converts fineness ranges to generic list items.
        /// </summary>
        /// <param name="finenessViewModels">The fineness view models.</param>
        /// <param name="selectedItem">The selected item.</param>
        /// <param name="id">The unique identifier of generic list items.</param>
        /// <param name="type">The type of generic list items.</param>
        /// <returns>Generic list items to use.</returns>
        public static IEnumerable<GenericListItemViewModel> ToGenericListItemViewModels(this IEnumerable<FinenessViewModel> finenessViewModels, FinenessViewModel selectedItem, string id, string type)
        {
            // Every produced item shares the same id and type; only Name, Dto and IsSelected
            // differ between fineness entries, and no icon is set.
            List<GenericListItemViewModel> result = new List<GenericListItemViewModel>();

            foreach (var finenessViewModel in finenessViewModels)
            {
                // object.Equals is used, so a null selectedItem selects nothing, and the view
                // model's own Equals decides the match; several entries can be selected if more
                // than one compares equal.
                var isSelected = Equals(selectedItem, finenessViewModel);

                var genericListItemViewModel = new GenericListItemViewModel
                {
                    Id = id,
                    Type = type,
                    Name = finenessViewModel.ToString(),
                    IconKey = null,
                    Dto = finenessViewModel,
                    IsSelected = isSelected
                };

                result.Add(genericListItemViewModel);
            }

            return result;
        }
    }
}
