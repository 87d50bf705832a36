/*
 * Fixes the shared single-choice filter selection logic to the fabric application filter type and
 * passes the providers and service straight to the base class, which does all loading and
 * selection.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;

namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    public class FabricApplicationControlViewModel : FilterSelectionControlViewModel
    {
        public FabricApplicationControlViewModel(ITranslationProvider translationProvider, IFilterValueProvider filterValueProvider, IFilterService filterService)
            : base(translationProvider, filterValueProvider, filterService, EFilterType.FabricApplication)
        {
        }
    }
}
