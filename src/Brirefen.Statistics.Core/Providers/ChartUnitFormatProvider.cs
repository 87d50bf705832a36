/*
 * Exposes the async unit format lookups as synchronous methods by blocking on each task's Result,
 * so the calling thread waits until the repository lookups finish.
 */
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    public class ChartUnitFormatProvider : IChartUnitFormatProvider
    {
        private readonly IChartTableUnitFormatProvider chartTableUnitFormatProvider;

        public ChartUnitFormatProvider(IChartTableUnitFormatProvider chartTableUnitFormatProvider)
        {
            Guard.ArgumentNotNull(chartTableUnitFormatProvider, nameof(chartTableUnitFormatProvider));

            this.chartTableUnitFormatProvider = chartTableUnitFormatProvider;
        }

        public string GetVerticalAxisNumberFormat(string brirefenProduct, string characteristic, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(brirefenProduct, nameof(brirefenProduct));
            Guard.ArgumentNotNullOrEmpty(characteristic, nameof(characteristic));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            // Exceptions from the awaited lookup, including failures of its own guards, arrive
            // wrapped in an AggregateException because the result is read through Result.
            return chartTableUnitFormatProvider.GetVerticalAxisNumberFormatAsync(brirefenProduct, characteristic, unit).Result;
        }

        public string GetHorizontalAxisNumberFormat(string materialStateType, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateType, nameof(materialStateType));
            // An empty unit passes this null check but is rejected by the guard inside
            // GetHorizontalAxisNumberFormatAsync, and that rejection surfaces through Result as an
            // AggregateException.
            Guard.ArgumentNotNull(unit, nameof(unit));

            return chartTableUnitFormatProvider.GetHorizontalAxisNumberFormatAsync(materialStateType, unit).Result;
        }
    }
}
