/*
 * Synchronous adapter that returns the user's preferred unit for a statistic by blocking on the
 * async chart table unit provider. A null statistic fails inside that call and surfaces from
 * Result as an AggregateException.
 */
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Providers
{
    public class ChartUnitProvider : IChartUnitProvider
    {
        private readonly IChartTableUnitProvider chartTableUnitProvider;

        public ChartUnitProvider(IChartTableUnitProvider chartTableUnitProvider)
        {
            Guard.ArgumentNotNull(chartTableUnitProvider, nameof(chartTableUnitProvider));
            this.chartTableUnitProvider = chartTableUnitProvider;
        }

        public Unit GetUnit(Statistic statistic)
        {
            return chartTableUnitProvider.GetUnitAsync(statistic).Result;
        }
    }
}
