/*
 * Base class for chart table providers. It rejects null dependencies at construction and exposes
 * the chart translation, translation and unit format providers to subclasses through read-only
 * properties. Subclasses supply CanHandle and CreateChartTablesAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Providers
{
    public abstract class ChartTableProviderBase : IChartTableProvider
    {
        protected ChartTableProviderBase(IChartTranslationProvider chartTranslationProvider, ITranslationProvider translationProvider, IChartTableUnitFormatProvider chartTableUnitFormatProvider)
        {
            Guard.ArgumentNotNull(chartTranslationProvider, nameof(chartTranslationProvider));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(chartTableUnitFormatProvider, nameof(chartTableUnitFormatProvider));

            ChartTranslationProvider = chartTranslationProvider;
            TranslationProvider = translationProvider;
            ChartTableUnitFormatProvider = chartTableUnitFormatProvider;
        }

        protected IChartTranslationProvider ChartTranslationProvider { get; }

        protected ITranslationProvider TranslationProvider { get; }

        protected IChartTableUnitFormatProvider ChartTableUnitFormatProvider { get; }

        /// <summary>
        /// ChartProvider picks a provider with SingleOrDefault over CanHandle, so for any statistic
        /// exactly one registered subclass should return true.
        /// </summary>
        public abstract bool CanHandle(Statistic statistic);

        /// <summary>
        /// verticalAxisUnit is null when ChartProvider received no unit text from its caller.
        /// </summary>
        public abstract Task<IList<ChartTable>> CreateChartTablesAsync(Statistic statistic, Unit verticalAxisUnit);
    }
}
