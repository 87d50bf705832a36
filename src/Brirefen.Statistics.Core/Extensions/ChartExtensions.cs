/*
 * Reads unit labels from chart axes and converts plain values between a caller-supplied unit and a
 * chart's axis units. Each conversion turns both unit strings into axis units through
 * AxisConverterUtility and then hands the value to ConvertTo. GetRange derives the horizontal span
 * of a multi-line chart from the start and end values of its lines.
 */
using System;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Units.Extensions;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class ChartExtensions
    {
        /// <summary>
        /// All three overloads read AxisUnitLabelKey from the vertical axis, while the horizontal
        /// conversion and GetRange below read AxisUnit instead.
        /// </summary>
        public static string GetVerticalUnit(this CandlestickChart candlestickChart)
        {
            return candlestickChart.VerticalAxis.AxisUnitLabelKey;
        }

        public static string GetVerticalUnit(this MultiLineChart multilineChart)
        {
            return multilineChart.VerticalAxis.AxisUnitLabelKey;
        }

        public static string GetVerticalUnit(this MultiPolylineChart multiPolylineChart)
        {
            return multiPolylineChart.VerticalAxis.AxisUnitLabelKey;
        }

        public static double? ConvertValueToMultilineChartMainHorizontalAxisUnit(this Brirefen.Statistics.Domain.Chart chart, string sourceUnit, double value)
        {
            // The var pattern always matches, so only the null check decides the branch; a chart
            // with no multi-line chart gets null back instead of an exception.
            if (chart.MultiLineChart is var multiLineChart && multiLineChart != null)
            {
                var sourceAxisUnit = AxisConverterUtility.ConvertAxisUnit(sourceUnit);
                var targetAxisUnit = AxisConverterUtility.ConvertAxisUnit(multiLineChart.HorizontalAxis.AxisUnit);

                return value.ConvertTo(sourceAxisUnit, targetAxisUnit);
            }

            return null;
        }

        /// <summary>
        /// Converts from the caller's sourceUnit into the chart's vertical unit;
        /// ConvertValueFromChartVerticalAxisUnit runs the same steps with source and target
        /// swapped.
        /// </summary>
        public static double ConvertValueToChartVerticalAxisUnit(this Brirefen.Statistics.Domain.Chart chart, string sourceUnit, double value)
        {
            var chartVerticalUnit = chart.GetVerticalUnit();

            var sourceAxisUnit = AxisConverterUtility.ConvertAxisUnit(sourceUnit);
            var targetAxisUnit = AxisConverterUtility.ConvertAxisUnit(chartVerticalUnit);

            return value.ConvertTo(sourceAxisUnit, targetAxisUnit);
        }

        public static double ConvertValueFromChartVerticalAxisUnit(this Brirefen.Statistics.Domain.Chart chart, string targetUnit, double value)
        {
            var sourceUnit = chart.GetVerticalUnit();

            var sourceAxisUnit = AxisConverterUtility.ConvertAxisUnit(sourceUnit);
            var targetAxisUnit = AxisConverterUtility.ConvertAxisUnit(targetUnit);

            return value.ConvertTo(sourceAxisUnit, targetAxisUnit);
        }

        public static Range GetRange(this Brirefen.Statistics.Domain.Chart chart)
        {
            if (chart.IsMultilineChart())
            {
                var horizontalUnit = chart.MultiLineChart.HorizontalAxis.AxisUnit;
                // The range runs from the smallest start to the largest end over all lines, so
                // lines covering 2 to 5 and 1 to 4 give 1 to 5, including any gap between lines.
                var from = chart.MultiLineChart.Lines.Min(c => c.StartHorizontalValue.Value);
                var to = chart.MultiLineChart.Lines.Max(c => c.EndHorizontalValue.Value);

                return new Range(horizontalUnit, from, to);
            }

            // Every chart for which IsMultilineChart returns false ends here.
            throw new NotImplementedException("Range is not implemented for this chart type.");
        }
    }
}
