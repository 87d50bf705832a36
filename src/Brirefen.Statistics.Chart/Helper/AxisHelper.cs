/*
 * Converts between values and positions along an axis of a given integer length, either linearly
 * or on a natural-log scale. GetValueOnAxis and GetValueBackOnAxis dispatch on AxisType and map
 * zero to zero on log axes. Forward results are rounded to int with Convert.ToInt32, which rounds
 * halves to even.
 */
using System;
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Helper
{
    public static class AxisHelper
    {
        public static int GetValueOnAxis(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransform, AxisType axisType)
        {
            if (axisType == AxisType.LinearLogarithmic)
            {
                // The log of zero is negative infinity, so zero is pinned to position 0 instead of
                // being transformed.
                if (0d.Equals(valueToTransform))
                {
                    return 0;
                }
                return GetValueOnAxisLogarithmic(axisMinValue, axisMaxValue, axisSize, valueToTransform);
            }
            return GetValueOnAxisLinear(axisMinValue, axisMaxValue, axisSize, valueToTransform);
        }


        public static double GetValueBackOnAxis(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransform, AxisType axisType)
        {
            if (axisType == AxisType.LinearLogarithmic)
            {
                if (0d.Equals(valueToTransform))
                {
                    return 0;
                }
                return GetValueBackOnAxisLogarithmic(axisMinValue, axisMaxValue, axisSize, valueToTransform);
            }
            return GetValueBackOnAxisLinear(axisMinValue, axisMaxValue, axisSize, valueToTransform);
        }

        public static int GetValueOnAxisLogarithmic(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransform)
        {
            // Axes that start at 1 or above skip clamping; below 1 the result is clamped to the
            // range 0 to axisSize.
            if (axisMinValue >= 1d)
            {
                return GetValueOnAxisLogarithmicForValuesBigger1(axisMinValue, axisMaxValue, axisSize, valueToTransform);
            }
            return GetValueOnAxisLogarithmicForValuesSmaller1(axisMinValue, axisMaxValue, axisSize, valueToTransform);
        }

        private static int GetValueOnAxisLogarithmicForValuesSmaller1(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransform)
        {
            if (valueToTransform <= axisMinValue)
            {
                return 0;
            }
            if (valueToTransform >= axisMaxValue)
            {
                return axisSize;
            }
            double logMin = Log(axisMinValue);
            double logMax = Log(axisMaxValue);
            double logTransformValue = Log(valueToTransform);
            double logRange = logMax - logMin;
            // Example: min 0.1, max 10, size 100 and value 1 give (0 − ln 0.1) / (ln 10 − ln 0.1)
            // × 100 = 50.
            return Convert.ToInt32((logTransformValue - logMin) / logRange * axisSize);
        }
        
        private static int GetValueOnAxisLogarithmicForValuesBigger1(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransform)
        {
            // Values outside the axis range are not clamped and land below 0 or above axisSize.
            // Example: min 1, max 100, size 200 and value 10 give 200 × ln 10 / ln 100 = 100.
            return Convert.ToInt32((Log(valueToTransform) - Log(axisMinValue)) / (Log(axisMaxValue) - Log(axisMinValue)) * axisSize);
        }

        public static double GetValueBackOnAxisLogarithmic(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransformBack)
        {
            // This is the inverse of the forward log mapping: position 100 on a 200-long axis from
            // 1 to 100 gives exp(0.5 × ln 100) = 10.
            return Math.Exp(valueToTransformBack / axisSize * (Log(axisMaxValue) - Log(axisMinValue)) + Log(axisMinValue));
        }

        public static int GetValueOnAxisLinear(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransform)
        {
            // Example: min 0, max 50, size 200 and value 10 give 4 × 10 = 40. If min equals max,
            // the factor is infinite or NaN, and Convert.ToInt32 then throws OverflowException.
            return Convert.ToInt32(axisSize / (axisMaxValue - axisMinValue) * (valueToTransform - axisMinValue));
        }

        public static double GetValueBackOnAxisLinear(double axisMinValue, double axisMaxValue, int axisSize, double valueToTransformBack)
        {
            // This is the exact inverse of the linear mapping before rounding: position 40 on that
            // axis returns 10.
            return valueToTransformBack * (axisMaxValue - axisMinValue) / axisSize + axisMinValue;
        }

        /// <summary>
        /// Natural logarithm, used by every log-scale mapping above.
        /// </summary>
        private static double Log(double value)
        {
            return Math.Log(value);
        }
    }
}
