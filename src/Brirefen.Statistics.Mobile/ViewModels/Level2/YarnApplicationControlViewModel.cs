/*
 * A filter selection control fixed to the yarn application filter type. Loading, selection and
 * change reporting all come from FilterSelectionControlViewModel, and this constructor only passes
 * on the translation provider, filter value provider and filter service together with that type.
 */
namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    using FFImageLoading.Forms;
    using JetBrains.Annotations;
    using Brirefen.Statistics.Core.Contract;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Services;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Mobile.Domain;
    using Brirefen.Statistics.Mobile.Extensions;

    public class YarnApplicationControlViewModel : FilterSelectionControlViewModel
    {
        public YarnApplicationControlViewModel(
            [NotNull] ITranslationProvider translationProvider,
            [NotNull] IFilterValueProvider filterValueProvider,
            [NotNull] IFilterService filterService)
            : base(translationProvider, filterValueProvider, filterService, EFilterType.YarnApplication)
        {
        }
    }
}
