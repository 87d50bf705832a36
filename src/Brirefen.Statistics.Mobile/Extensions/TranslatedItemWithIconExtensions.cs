/*
 * Maps icon-bearing translated items to view models. ToViewModel copies the texts and icon key,
 * and ToGenericListItemViewModels turns a list of items into list rows, marking the one equal to
 * the selected item and giving it the active icon.
 */
using System;
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class TranslatedItemWithIconExtensions
    {
        public static TranslatedItemWithIconViewModel ToViewModel(this TranslatedItemWithIcon item)
        {
            return new TranslatedItemWithIconViewModel
            {
                OriginalText = item.OriginalText,
                TranslatedText = item.TranslatedText,
                IconKey = item.IconKey
            };
        }

        /// <summary>
        /// Builds the whole list at once, and every row gets the same id and type, so these
        /// identify the list and not the row.
        /// </summary>
        public static IEnumerable<GenericListItemViewModel> ToGenericListItemViewModels(this IEnumerable<TranslatedItemWithIcon> translatedItemWithIcons, TranslatedItemWithIcon selectedItem, string id, string type)
        {
            var genericListItemViewModels = new List<GenericListItemViewModel>();
            foreach (var translatedItemWithIcon in translatedItemWithIcons)
            {
                // The static Equals handles a null selectedItem and otherwise uses the item type's
                // own Equals, so no row is marked when the selection is null.
                var isSelected = Equals(selectedItem, translatedItemWithIcon);
                // The selected row gets the "-03" icon and every other row the "-01" icon, and a
                // null or empty key stays as it is.
                var icon = isSelected ? translatedItemWithIcon.IconKey.ToActiveIcon() : translatedItemWithIcon.IconKey.ToEnabledIcon();
                var newItem = new GenericListItemViewModel
                {
                    Id = id,
                    Type = type,
                    Name = translatedItemWithIcon.TranslatedText,
                    IconKey = icon,
                    Dto = translatedItemWithIcon,
                    IsSelected = isSelected
                };
                genericListItemViewModels.Add(newItem);
            }

            return genericListItemViewModels;
        }
    }
}
