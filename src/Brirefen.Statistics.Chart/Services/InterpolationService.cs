/*
 * Computes the vertical value at a horizontal position on a line segment, choosing a formula from
 * whether each axis is linear or logarithmic. It also maps a value onto a percentile using a
 * candlestick's percentile table. A logarithmic axis is treated as linear in the log of its
 * values, so its inputs must be positive for finite results.
 */
using System;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Services;

namespace Brirefen.Statistics.Chart.Services
{
    public class InterpolationService : IInterpolationService
    {
        public double Interpolate(ContinuousAxis verticalAxis, ContinuousAxis horizontalAxis, Line line, double horizontalInterpolationValue)
        {
            if (verticalAxis.AxisType == AxisType.Linear && horizontalAxis.AxisType == AxisType.Linear)
            {
                return InterpolateLinLin(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue,
                    line.EndVerticalValue, horizontalInterpolationValue);
            }

            if (verticalAxis.AxisType == AxisType.Linear && horizontalAxis.AxisType == AxisType.Logarithmic)
            {
                return InterpolateLinLog(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue,
                    line.EndVerticalValue, horizontalInterpolationValue);
            }

            if (verticalAxis.AxisType == AxisType.Logarithmic && horizontalAxis.AxisType == AxisType.Logarithmic)
            {
                return InterpolateLogLog(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue,
                    line.EndVerticalValue, horizontalInterpolationValue);
            }

            if (verticalAxis.AxisType == AxisType.Logarithmic && horizontalAxis.AxisType == AxisType.Linear)
            {
                return InterpolateLogLin(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue,
                    line.EndVerticalValue, horizontalInterpolationValue);
            }

            // Only the four linear and logarithmic pairings are handled; any other axis type
            // combination throws.
            throw new NotSupportedException($"{verticalAxis.AxisType}/{horizontalAxis.AxisType} is currently not suppored");
        }

        /// <summary>
        /// This is a weighted average of the endpoints: for (0,10) to (10,20) and x = 5, both
        /// weights are 5/10, giving 15.
        /// </summary>
        public double InterpolateLinLin(double x0, double y0, double x1, double y1, double x)
        {
            return y0 * (x1 - x) / (x1 - x0) +
                   y1 * (x -  x0) / (x1 - x0);
        }

        /// <summary>
        /// Fits y = a·x^c1 through both points; for (1,1) and (10,100), c1 = ln(1/100)/ln(1/10) =
        /// 2, so x = 3 gives 9.
        /// </summary>
        public double InterpolateLogLog(double x0, double y0, double x1, double y1, double x)
        {
            var c1 = (Math.Log(y0) - Math.Log(y1)) / (Math.Log(x0) - Math.Log(x1));
            return (y0 / Math.Pow(x0, c1)) * Math.Pow(x, c1);
        }

        /// <summary>
        /// Solves the same power curve for x: with c1 = 2 as above, y = 9 gives 9^(1/2) = 3.
        /// </summary>
        public double InterpolateLogLogInv(double x0, double y0, double x1, double y1, double y)
        {
            var c1 = (Math.Log(y0) - Math.Log(y1)) / (Math.Log(x0) - Math.Log(x1));
            return Math.Pow(y * Math.Pow(x0, c1) / y0, 1 / c1);
        }

        public double InterpolateLinLog(double x0, double y0, double x1, double y1, double x)
        {
            var c1 = (y0 - y1) / (Math.Log(x0) - Math.Log(x1));
            return y0 + c1 * (Math.Log(x) - Math.Log(x0));
        }

        /// <summary>
        /// Computes the exponential y = c1·e^(c2·x), where c2 is the slope of ln y against x and c1
        /// makes the curve pass through the end point.
        /// </summary>
        public double InterpolateLogLin(double x0, double y0, double x1, double y1, double x)
        {
            var c2 = (Math.Log(y0) - Math.Log(y1)) / (x0 - x1);
            var c1 = y1 / Math.Pow(Math.E, c2 * x1);
            return c1 * Math.Pow(Math.E, c2 * x);
        }

        public int? InterpolateUspFromCandlestick(Candlestick candlestick, double value)
        {
            // leftX is the entry with the largest value at or below the input, taking the highest
            // percentile on ties; rightX mirrors it from above, taking the lowest percentile on
            // ties. DefaultIfEmpty turns an empty match into null.
            var leftX = candlestick.PercentileValues.Where(n => n.Value <= value).OrderByDescending(n => n.Percentile).DefaultIfEmpty().Aggregate((l1, l2) => l1.Value >= l2.Value ? l1 : l2);
            var rightX = candlestick.PercentileValues.Where(n => n.Value >= value).OrderBy(n => n.Percentile).DefaultIfEmpty().Aggregate((l1, l2) => l1.Value <= l2.Value ? l1 : l2);
            if (leftX != null && rightX != null)
            {
                var valueDelta = (rightX.Value - leftX.Value);
                // When the input equals a table value, both neighbours share that value, so the
                // left percentile is returned without dividing.
                if (valueDelta == 0)
                {
                    return leftX.Percentile;
                }

                // Example: entries (50, 200) and (90, 300) with an input of 250 give a slope of
                // 40/100 = 0.4 and a result of 50 + 50·0.4 = 70.
                var slope = (rightX.Percentile - (double)leftX.Percentile) / (rightX.Value - leftX.Value); // m = (y1 - y0) / (x1 - x0)
                return (int) Math.Round((value - leftX.Value) * slope + leftX.Percentile);//y = m * x + n
            }
            else
            {
                // Inputs below every table value, or an empty table, map to 0; inputs above every
                // value map to 99.
                if (leftX == null)
                {
                    return 0;
                }

                if (rightX == null)
                {
                    return 99;
                }

                return null;
            }
        }
    }
}
