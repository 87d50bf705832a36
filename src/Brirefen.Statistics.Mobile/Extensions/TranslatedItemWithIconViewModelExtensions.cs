/*
 * Builds an icon-bearing translated item from its view model, the reverse of ToViewModel.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class TranslatedItemWithIconViewModelExtensions
    {
        public static TranslatedItemWithIcon ToDto(this TranslatedItemWithIconViewModel viewModel)
        {
            return new TranslatedItemWithIcon(viewModel.OriginalText, viewModel.TranslatedText, viewModel.IconKey);
        }
    }
}
