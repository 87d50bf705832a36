namespace Brirefen.Statistics.Core.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Chart.Contract;
    using Chart.Contract.Extensions;
    using Chart.Contract.Model;
    using Chart.Contract.Required;
    using Contract.Chart;
    using Contract.Extensions;
    using Contract.Providers;
    using Extensions;
    using Helpers;
    using Statistics.Units;
    using Statistics.Units.Extensions;
    using Utils;

    /// <summary>
    /// Defines the <see cref="CandlestickChartTableProvider" />.
    /// </summary>
    public class CandlestickChartTableProvider : ChartTableProviderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CandlestickChartTableProvider"/> class.
        /// </summary>
        /// <param name="chartTranslationProvider">The chart translation Provider.</param>
        /// <param name="translationProvider">The Translation Provider.</param>
        /// <param name="chartTableUnitFormatProvider">The statistics unit format provider.</param>
        public CandlestickChartTableProvider(IChartTranslationProvider chartTranslationProvider, ITranslationProvider translationProvider, IChartTableUnitFormatProvider chartTableUnitFormatProvider)
            : base(chartTranslationProvider, translationProvider, chartTableUnitFormatProvider)
        {
        }

        /// <summary>
        /// Returns whether the ChartTableProvider support creating tables for this Statistic.
        /// </summary>
        /// <param name="statistic">The statistic.</param>
        /// <returns>True if the provider support this statistic.</returns>
        public override bool CanHandle(Statistic statistic)
        {
            // Single and multi candlestick statistics share this provider; ChartProvider expects
            // exactly one provider to accept a statistic.
            return statistic.IsCandlestickChart() || statistic.IsMultiCandlestickChart();
        }

        /// <summary>
        /// Returns whether the ChartTableProvider support creating tables for this Statistic.
        /// </summary>
        /// <param name="statistic">The statistic.</param>
        /// <param name="verticalAxisUnit">The brirefen statistic vertical axis unit.</param>
        /// <returns>The created table, can be string of ChartTableValues.</returns>
        public async override Task<IList<ChartTable>> CreateChartTablesAsync(Statistic statistic, Unit? verticalAxisUnit)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));

            var chartTables = new List<ChartTable>();

            // One table per candlestick chart, in ascending Order.
            foreach (var candleSticChart in statistic.CandlestickCharts.OrderBy(c => c.Order))
            {
                var chartTable = new ChartTable();

                var defaultVerticalAxisUnit = candleSticChart.GetVerticalUnit().ConvertAxisUnit();

                // An explicit unit overrides the chart's own vertical unit; cell values are then
                // converted from the chart's unit into this one.
                var tableUnit = verticalAxisUnit ?? defaultVerticalAxisUnit;

                var verticalAxisUnitName = ChartTranslationProvider.GetUnitTranslation(tableUnit.Name);

                chartTable.Unit = ChartTranslationProvider.GetUnitTranslation(tableUnit.Name);

                // Only the First is relevant as every other bucket is same same.
                var percentilSets = candleSticChart.Candlesticks.First().PercentileValues.GroupBy(c => $"{c.Percentile}%").ToArray();

                // The header holds the unit name and then one column per percentile label of the
                // first candlestick, e.g. "50%". First throws if the chart has no candlesticks.
                var headerRow = new ChartTableRow();
                headerRow.AddColumn(verticalAxisUnitName.ToStringChartTableValue(ECellAlignment.Left));
                headerRow.AddColumns(percentilSets.Select(g => g.Key.ToStringChartTableValue(ECellAlignment.Right)).ToArray());
                chartTable.Header = headerRow;

                var numberFormat = await ChartTableUnitFormatProvider.GetVerticalAxisNumberFormatAsync(statistic.StatisticsDescription.BrirefenProduct, statistic.StatisticsDescription.BrirefenProductCharacteristic, tableUnit.Name).ConfigureAwait(false);

                // Candlesticks without a gridline of the same key (ordinal comparison) are
                // dropped, and rows follow the gridline Order. SingleOrDefault throws if two
                // gridlines share a key.
                foreach (var set in candleSticChart.Candlesticks.Select(c => new { Candlestick = c, Gridline = candleSticChart.HorizontalAxis.Gridlines.SingleOrDefault(d => string.Equals(d.Key, c.HorizontalKey, StringComparison.Ordinal)) }).Where(s => s.Gridline != null).OrderBy(s => s.Gridline.Order))
                {
                    var row = new ChartTableRow();

                    var groupLevel2 = ChartTranslationProvider.GetTranslation(set.Gridline.Tag);
                    // The row label is the translated group level 1 directly followed by the
                    // translated tag, with no separator.
                    var groupLevel1 = ChartTranslationProvider.GetTranslation(set.Gridline.GroupLevel1) + groupLevel2;
                    row.AddColumn(groupLevel1.ToStringChartTableValue(ECellAlignment.Left));

                    foreach (var percentileValue in set.Candlestick.PercentileValues)
                    {
                        // Converts from the chart's own unit to the table unit; every cell uses
                        // the same number format.
                        var value = percentileValue.Value.ConvertTo(defaultVerticalAxisUnit, tableUnit);
                        row.AddColumn(value.ToDoubleChartTableValue(numberFormat, ECellAlignment.Right));
                    }

                    chartTable.AddRow(row);
                }

                chartTables.Add(chartTable);
            }

            return chartTables;
        }
    }
}
