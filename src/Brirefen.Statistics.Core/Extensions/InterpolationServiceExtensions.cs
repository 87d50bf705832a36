/*
 * Picks which IInterpolationService method to run from the axis types of a chart's vertical and
 * horizontal axes. It also adapts API model lines and candlesticks into the arguments and chart
 * models the service expects. Each Interpolate overload tests the four pairs of linear and
 * logarithmic, naming the vertical axis first. Any other pair throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using ChartModel = Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class InterpolationServiceExtensions
    {
        /// <summary>
        /// Axis types are compared ordinally, so case matters: an axis type of "linear" matches
        /// neither constant and ends in NotSupportedException.
        /// </summary>
        private const string LinearAxisType = "Linear";
        private const string LogarithmicAxisType = "Logarithmic";

        public static double Interpolate(this IInterpolationService interpolationService, ContinuousAxis verticalAxis, ContinuousAxis horizontalAxis, InterpolatedLine line, double horizontalInterpolationValue)
        {
            // For example, vertical "Linear" with horizontal "Linear" calls InterpolateLinLin,
            // while vertical "Logarithmic" with horizontal "Linear" calls InterpolateLogLin.
            // Points are passed as start horizontal, start vertical, end horizontal and end
            // vertical, then the horizontal value to interpolate at.
            if (string.Equals(verticalAxis.AxisType, LinearAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LinearAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLinLin(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue, line.EndVerticalValue, horizontalInterpolationValue);
            }

            if (string.Equals(verticalAxis.AxisType, LinearAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLinLog(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue, line.EndVerticalValue, horizontalInterpolationValue);
            }

            if (string.Equals(verticalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LinearAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLogLin(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue, line.EndVerticalValue, horizontalInterpolationValue);
            }

            if (string.Equals(verticalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLogLog(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue, line.EndVerticalValue, horizontalInterpolationValue);
            }

            // Also reached when either AxisType is null, since each string.Equals test is then
            // false; the null side appears empty in the message.
            throw new NotSupportedException(verticalAxis.AxisType + "/" + horizontalAxis.AxisType + " is currently not suppored");
        }

        /// <summary>
        /// Same dispatch for a Line whose coordinates are nullable; each .Value throws
        /// InvalidOperationException if that coordinate is missing, so all four ends must be set.
        /// </summary>
        public static double Interpolate(this IInterpolationService interpolationService, ContinuousAxis verticalAxis, ContinuousAxis horizontalAxis, Line line, double horizontalInterpolationValue)
        {
            if (string.Equals(verticalAxis.AxisType, LinearAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LinearAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLinLin(line.StartHorizontalValue.Value, line.StartVerticalValue.Value, line.EndHorizontalValue.Value, line.EndVerticalValue.Value, horizontalInterpolationValue);
            }

            if (string.Equals(verticalAxis.AxisType, LinearAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLinLog(line.StartHorizontalValue.Value, line.StartVerticalValue.Value, line.EndHorizontalValue.Value, line.EndVerticalValue.Value, horizontalInterpolationValue);
            }

            if (string.Equals(verticalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LinearAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLogLin(line.StartHorizontalValue.Value, line.StartVerticalValue.Value, line.EndHorizontalValue.Value, line.EndVerticalValue.Value, horizontalInterpolationValue);
            }

            if (string.Equals(verticalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal) && string.Equals(horizontalAxis.AxisType, LogarithmicAxisType, StringComparison.Ordinal))
            {
                return interpolationService.InterpolateLogLog(line.StartHorizontalValue.Value, line.StartVerticalValue.Value, line.EndHorizontalValue.Value, line.EndVerticalValue.Value, horizontalInterpolationValue);
            }

            throw new NotSupportedException(verticalAxis.AxisType + "/" + horizontalAxis.AxisType + " is currently not suppored");
        }

        public static int? InterpolateUspFromCandlestick(this IInterpolationService interpolationService, Candlestick candlestick, double value)
        {
            // Builds a chart-model copy because the service takes the chart Candlestick type; each
            // percentile and value is unwrapped with .Value, so a null in either throws
            // InvalidOperationException.
            var percentileValues = new List<ChartModel.PercentileValue>();

            foreach (var percentileValue in candlestick.PercentileValues)
            {
                percentileValues.Add(new ChartModel.PercentileValue
                {
                    Percentile = percentileValue.Percentile.Value,
                    Value = percentileValue.Value.Value
                });
            }

            var chartCandlestick = new ChartModel.Candlestick
            {
                HorizontalKey = candlestick.HorizontalKey,
                PercentileValues = percentileValues
            };

            // A null result from the service is returned unchanged.
            return interpolationService.InterpolateUspFromCandlestick(chartCandlestick, value);
        }
    }
}
