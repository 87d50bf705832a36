/*
 * Turns a sequence of DTOs into GenericListItemViewModel rows, marking as selected the rows whose
 * DTO equals the given one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.Extensions
{
    internal static class GenericListItemViewModelExtensions
    {
        /// <summary>
        /// Uses each item's translated text as its name and gives no icon.
        /// </summary>
        internal static IEnumerable<GenericListItemViewModel> FillGenericListItemViewModels(this IEnumerable<TranslatedItem> translatedItems, TranslatedItem selectedItem, string type, string id = null)
        {
            return FillGenericListItemViewModels(translatedItems, selectedItem, type, c => c.TranslatedText, id);
        }

        internal static IEnumerable<GenericListItemViewModel> FillGenericListItemViewModels<TDto>(this IEnumerable<TDto> dtos, TDto selectedDto, string type, Func<TDto, string> resolveName, string id = null, Func<TDto, string> resolveIcon = null)
        {
            // Select is deferred, so every enumeration builds new view model instances. Equals
            // with a null selectedDto selects only null DTOs.
            return dtos.Select(dto => new GenericListItemViewModel
            {
                Id = id,
                Type = type,
                Name = resolveName(dto),
                IconKey = resolveIcon?.Invoke(dto),
                Dto = dto,
                IsSelected = Equals(selectedDto, dto)
            });
        }
    }
}
