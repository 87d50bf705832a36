/*
 * Turns a multi polyline chart into a single table with one row per node position. The header has
 * a process sequence label followed by one column per percentile key. Each row starts with the
 * translated tag of the node's horizontal gridline, then holds one vertical value per polyline.
 * Values are converted from the chart's own vertical unit into the requested unit and formatted
 * with a number format looked up for the product and unit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;
using Brirefen.Statistics.Units.Extensions;
using Statistic = Brirefen.Statistics.Chart.Contract.Model.Statistic;

namespace Brirefen.Statistics.Core.Providers
{
    /// <summary>
    /// Provides creation of multi polyline chart statistic tables
    /// </summary>
    public class MultiPolylineChartTableProvider : ChartTableProviderBase
    {
        public MultiPolylineChartTableProvider(
            IChartTranslationProvider chartTranslationProvider,
            ITranslationProvider translationProvider,
            IChartTableUnitFormatProvider chartTableUnitFormatProvider)
            : base(chartTranslationProvider, translationProvider, chartTableUnitFormatProvider)
        {
        }

        /// <inheritdoc />
        public override bool CanHandle(Statistic statistic)
        {
            // Lets the table factory pick this provider only for statistics that carry a multi
            // polyline chart.
            return statistic.IsMultiPolylineChart();
        }

        /// <inheritdoc />
        public override async Task<IList<ChartTable>> CreateChartTablesAsync(
            Statistic statistic,
            Unit verticalAxisUnit)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));

            var chartTable = new ChartTable();
            var chart = statistic.MultiPolylineChart;
            // This is the unit the node values are stored in, taken from the chart itself. Every
            // conversion below starts from it.
            var mainVerticalAxisUnit =
                AxisConverterUtility.ConvertAxisUnit(chart.GetVerticalUnit());

            // When the caller passes no unit, the table stays in the chart's own unit, and each
            // ConvertTo below converts from a unit to the same unit.
            verticalAxisUnit = verticalAxisUnit ?? mainVerticalAxisUnit;

            var verticalAxisValueColumnsUnitNumberFormat =
                await this.ChartTableUnitFormatProvider
                    .GetVerticalAxisNumberFormatAsync(
                        statistic.StatisticsDescription.BrirefenProduct,
                        statistic.StatisticsDescription.BrirefenProductCharacteristic,
                        verticalAxisUnit.Name)
                    .ConfigureAwait(false);

            // The table unit label follows the requested unit, not the chart's native one, so it
            // matches the converted values.
            chartTable.Unit = ChartTranslationProvider.GetUnitTranslation(verticalAxisUnit.Name);

            // A PercentileValue of 50 gives the key "50%". GroupBy keeps the order in which each
            // key first appears, so header columns follow the polyline order.
            var polylines = chart.Polylines.GroupBy(l => $"{l.PercentileValue}%").ToArray();

            // Add header data
            var headerRow = new ChartTableRow();
            headerRow.AddColumn(
                this.TranslationProvider.GetApplicationTranslation("ChartTable_MultiPolylineChart_HeaderProcessSequence").ToStringChartTableValue(ECellAlignment.Left));
            headerRow.AddColumns(polylines.Select(g => g.Key.ToStringChartTableValue(ECellAlignment.Right)).ToArray());

            chartTable.Header = headerRow;

            // The row count comes from the first polyline's nodes. Every polyline must have at
            // least that many nodes, and an empty Polylines list makes First throw.
            var rowsCount = polylines.First().First().Nodes.Count;
            for (var index = 0; index < rowsCount; index++)
            {
                var row = new ChartTableRow();

                // This walks the ungrouped polyline list, so each polyline adds one value cell to
                // the row, in list order.
                for (var polylineIndex = 0; polylineIndex < chart.Polylines.Count; polylineIndex++)
                {
                    var polyline = chart.Polylines[polylineIndex];
                    var node = polyline.Nodes[index];

                    // The label cell is taken from the first polyline only, because all polylines
                    // are indexed by the same node position.
                    if (polylineIndex == 0)
                    {
                        // Single throws unless exactly one gridline has the node's horizontal key.
                        var translatedHorizontalKeyTag =
                            chart.HorizontalAxis.Gridlines.Single(c => c.Key == node.HorizontalKey).Tag;

                        var translatedHorizontalKey =
                            this.TranslationProvider.GetDataStoreTranslation(translatedHorizontalKeyTag);

                        row.AddColumn(translatedHorizontalKey.ToStringChartTableValue(ECellAlignment.Left));
                    }

                    var value = node.VerticalValue.ConvertTo(mainVerticalAxisUnit, verticalAxisUnit);
                    row.AddColumn(value.ToDoubleChartTableValue(verticalAxisValueColumnsUnitNumberFormat, ECellAlignment.Right));
                }

                chartTable.AddRow(row);
            }

            // The multi polyline chart always yields exactly one table.
            return new[] { chartTable }.ToList();
        }
    }
}
