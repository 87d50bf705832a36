/*
 * A filter selection control fixed to the material state form filter type; loading, selection and
 * change reporting all come from FilterSelectionControlViewModel, and this class only forwards its
 * injected services together with that type.
 */
namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    using JetBrains.Annotations;
    using Brirefen.Statistics.Core.Contract;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Services;

    public class MaterialStateFormControlViewModel : FilterSelectionControlViewModel
    {
        public MaterialStateFormControlViewModel(
            [NotNull] ITranslationProvider translationProvider,
            [NotNull] IFilterValueProvider filterValueProvider,
            [NotNull] IFilterService filterService)
            : base(translationProvider, filterValueProvider, filterService, EFilterType.MaterialStateForm)
        {
        }
    }
}
