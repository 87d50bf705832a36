/*
 * Turns a multiline chart into a single table whose rows are sampled at fixed horizontal
 * interpolation values. The first-column unit comes from the chart table unit provider. That unit
 * chooses both the translated header label and the interpolation rows, taken from the main or an
 * auxiliary horizontal axis. Each row value is converted into the main horizontal axis unit and
 * matched against each line's horizontal range. The interpolation service then computes the
 * vertical value per percentile, which is converted into the requested unit.
 */
using System;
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
    /// Provides creation of multiline chart statistic tables
    /// </summary>
    public class MultilineChartTableProvider : ChartTableProviderBase
    {
        private readonly IChartTableUnitProvider chartTableUnitProvider;
        private readonly IInterpolationService interpolationService;

        public MultilineChartTableProvider(
            IChartTranslationProvider chartTranslationProvider,
            ITranslationProvider translationProvider,
            IChartTableUnitProvider chartTableUnitProvider,
            IChartTableUnitFormatProvider chartTableUnitFormatProvider,
            IInterpolationService interpolationService)
            : base(chartTranslationProvider, translationProvider, chartTableUnitFormatProvider)
        {
            Guard.ArgumentNotNull(chartTableUnitProvider, nameof(chartTableUnitProvider));
            Guard.ArgumentNotNull(interpolationService, nameof(interpolationService));

            this.chartTableUnitProvider = chartTableUnitProvider;
            this.interpolationService = interpolationService;
        }

        /// <inheritdoc />
        public override bool CanHandle(Statistic statistic)
        {
            return statistic.IsMultilineChart();
        }

        /// <inheritdoc />
        public override async Task<IList<ChartTable>> CreateChartTablesAsync(Statistic statistic, Unit verticalAxisUnit)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));

            var chartTable = new ChartTable();
            var chart = statistic.MultiLineChart;
            // This unit decides which interpolation rows are used and which axis label heads the
            // first column.
            var firstColumnUnit = await this.chartTableUnitProvider.GetUnitAsync(statistic).ConfigureAwait(false);
            var mainAxis = chart.HorizontalAxis;
            var mainVerticalAxisUnit = AxisConverterUtility.ConvertAxisUnit(chart.GetVerticalUnit());
            // A null unit means values stay in the chart's own vertical unit.
            verticalAxisUnit = verticalAxisUnit ?? mainVerticalAxisUnit;

            var verticalAxisValueColumnsUnitNumberFormat =
                await this.ChartTableUnitFormatProvider
                    .GetVerticalAxisNumberFormatAsync(
                        statistic.StatisticsDescription.BrirefenProduct,
                        statistic.StatisticsDescription.BrirefenProductCharacteristic,
                        verticalAxisUnit.Name)
                    .ConfigureAwait(false);

            chartTable.Unit = ChartTranslationProvider.GetUnitTranslation(verticalAxisUnit.Name);

            // Get translated horizontal axis unit
            string axisUnitLabelKey;

            // If the first-column unit is not the main axis unit, exactly one auxiliary axis must
            // have that unit, otherwise Single throws.
            if (firstColumnUnit.Equals(mainAxis.AxisUnit))
            {
                // Use main axis
                axisUnitLabelKey = mainAxis.AxisUnitLabelKey;
            }
            else
            {
                // Get first column axis translation from auxiliary axis
                axisUnitLabelKey = chart.HorizontalAxis.AuxiliaryAxis.Single(c => firstColumnUnit.Equals(c.AxisUnit)).AxisUnitLabelKey;
            }

            var translatedAxisUnitLabel = ChartTranslationProvider.GetUnitTranslation(axisUnitLabelKey);

            // The horizontal number format depends on the material state type and the chosen axis
            // label key, not on the vertical unit.
            var mainAxisValueColumnUnitNumberFormat =
                await this.ChartTableUnitFormatProvider
                    .GetHorizontalAxisNumberFormatAsync(statistic.StatisticsDescription.MaterialStateType, axisUnitLabelKey)
                    .ConfigureAwait(false);

            // Percentile keys such as "50%" fix the column order for the header and for every row.
            var lines = chart.Lines.GroupBy(l => $"{l.Percentile}%").ToArray();

            // Add header data
            var headerRow = new ChartTableRow();
            headerRow.AddColumn(translatedAxisUnitLabel.ToStringChartTableValue(ECellAlignment.Center));
            headerRow.AddColumns(lines.Select(g => g.Key.ToStringChartTableValue(ECellAlignment.Right)).ToArray());

            chartTable.Header = headerRow;

            // Find intersections
            foreach (var interpolationRowValue in chart.HorizontalAxis.InterpolationRows.Where(c => c.Unit == firstColumnUnit).OrderByUnit().Select(c => c.Value))
            {
                // Line ranges and the interpolation service work in the main axis unit, so each
                // row value is converted before it is compared.
                var horizontalInterpolationValueInMainAxisUnit = interpolationRowValue.ConvertTo(firstColumnUnit, mainAxis.AxisUnit);

                // The bounds are inclusive. For a 50% line spanning 0 to 100 and a 90% line
                // spanning 20 to 80, a value of 10 matches only the 50% line.
                var linesInRange = chart.Lines
                    .Where(l => horizontalInterpolationValueInMainAxisUnit >= l.StartHorizontalValue
                                && horizontalInterpolationValueInMainAxisUnit <= l.EndHorizontalValue)
                    .GroupBy(l => $"{l.Percentile}%")
                    .ToList();

                // A value that no line covers produces no row at all. In the example above, a
                // value of 120 is skipped.
                if (linesInRange.Any())
                {
                    // Add first column

                    var row = new ChartTableRow();
                    // The first cell shows the row value in its own first-column unit, not the
                    // converted main axis value.
                    row.AddColumn(interpolationRowValue.ToDoubleChartTableValue(mainAxisValueColumnUnitNumberFormat, ECellAlignment.Center));

                    // Add values of each percentile separately
                    foreach (var percentileGroup in lines)
                    {
                        var group = linesInRange.FirstOrDefault(g => g.Key == percentileGroup.Key);

                        // A percentile with no line covering this value gets an empty cell. This
                        // keeps every row the same width as the header. At the value 10 in the
                        // example, the 90% cell is blank.
                        if (group == null)
                        {
                            row.AddColumn(string.Empty.ToStringChartTableValue(ECellAlignment.Right));
                            continue;
                        }

                        // Get value through interpolation
                        var interpolatedValueInMainAxisUnit =
                            this.interpolationService.Interpolate(
                                chart.VerticalAxis,
                                chart.HorizontalAxis,
                                group.ToList()[0],
                                horizontalInterpolationValueInMainAxisUnit);

                        // Convert to asked unit
                        var value = interpolatedValueInMainAxisUnit.ConvertTo(mainVerticalAxisUnit, verticalAxisUnit);

                        // Interpolation uses the first in-range line of the percentile. The result
                        // is converted from the chart's vertical unit into the requested one.
                        row.AddColumn(value.ToDoubleChartTableValue(verticalAxisValueColumnsUnitNumberFormat, ECellAlignment.Right));
                    }

                    chartTable.AddRow(row);
                }
            }

            // The multiline chart always yields exactly one table.
            return new[] { chartTable }.ToList();
        }
    }
}
