using System;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Utils
{
    /// <summary>
    /// Interpolates between the percentile lines of a multiline chart; along a logarithmic vertical axis in logarithmic space.
    /// </summary>
    public static class InterpolationHelper
    {
        /// <summary>
        /// The line of <paramref name="percentile"/> between <paramref name="startLine"/> (the lower percentile) and <paramref name="endLine"/>;
        /// null if a line lacks a value.
        /// </summary>
        public static InterpolatedLine InterpolateLine(string verticalAxisType, Line endLine, Line startLine, int percentile)
        {
            // Every value of both lines is read, so a missing one gives null rather than an
            // exception.
            if (!IsComplete(startLine) || !IsComplete(endLine))
            {
                return null;
            }

            // Equal percentiles give factor 0, the start line, and avoid a division by zero. Lines
            // at 10 and 50 with percentile 25 give 15 / 40 = 0.375. A percentile outside the two
            // lines extrapolates.
            var factor = startLine.Percentile == endLine.Percentile
                ? 0d
                : (percentile - startLine.Percentile.Value) / (double)(endLine.Percentile.Value - startLine.Percentile.Value);
            // Only the vertical values follow the axis type; the horizontal ones are always
            // interpolated linearly.
            var logarithmic = IsLogarithmic(verticalAxisType);

            return new InterpolatedLine
            {
                StartHorizontalValue = Interpolate(false, startLine.StartHorizontalValue.Value, endLine.StartHorizontalValue.Value, factor),
                StartVerticalValue = Interpolate(logarithmic, startLine.StartVerticalValue.Value, endLine.StartVerticalValue.Value, factor),
                EndHorizontalValue = Interpolate(false, startLine.EndHorizontalValue.Value, endLine.EndHorizontalValue.Value, factor),
                EndVerticalValue = Interpolate(logarithmic, startLine.EndVerticalValue.Value, endLine.EndVerticalValue.Value, factor)
            };
        }

        /// <summary>
        /// The percentile (rounded to a whole one) of <paramref name="value"/> between the values of two percentile lines.
        /// </summary>
        public static double InterpolatePercentile(string verticalAxisType, double startValue, double endValue, int startPercentile, int endPercentile, double value)
        {
            // Equal values would divide by zero, linearly or by Math.Log(1) = 0.
            if (startValue.Equals(endValue))
            {
                return startPercentile;
            }

            // On a logarithmic axis, value 10 between 1 and 100 gives log(10) / log(100) = 0.5.
            // The values must be positive, or the result is NaN.
            var factor = IsLogarithmic(verticalAxisType)
                ? Math.Log(value / startValue) / Math.Log(endValue / startValue)
                : (value - startValue) / (endValue - startValue);

            // Percentiles 10 and 50 with factor 0.5 give 30. Math.Round rounds halves to even, so
            // 22.5 gives 22.
            return Math.Round(startPercentile + factor * (endPercentile - startPercentile));
        }

        private static bool IsComplete(Line line)
        {
            return line.Percentile.HasValue && line.StartHorizontalValue.HasValue && line.StartVerticalValue.HasValue
                && line.EndHorizontalValue.HasValue && line.EndVerticalValue.HasValue;
        }

        private static bool IsLogarithmic(string axisType)
        {
            return AxisConverterUtility.ConvertAxisType(axisType) == Chart.Contract.Model.AxisType.Logarithmic;
        }

        private static double Interpolate(bool logarithmic, double start, double end, double factor)
        {
            // Logarithmic: start 1, end 100 and factor 0.5 give 10, not 50.5. Start must not be 0.
            return logarithmic ? start * Math.Pow(end / start, factor) : start + (end - start) * factor;
        }
    }
}
