/*
 * Maps drawable coordinates to canvas coordinates piecewise on each axis. Values from 0 up to the
 * chart size are multiplied by the scale factor, while values before 0 or past the chart size
 * shift by their unscaled distance. This keeps border content at its size while the chart area
 * stretches. Both pieces then add the before-scaling offset, which is not multiplied, and the
 * after-scaling offset. The TransformBack methods test the canvas value against the scaled region
 * edges.
 */
using SkiaSharp;

namespace Brirefen.Statistics.Chart.Transformation
{
    public class FixedAxisDescriptionChartTransformation : IChartTransformation
    {
        private readonly float offsetBeforeScalingX;
        private readonly float offsetBeforeScalingY;
        private readonly float scaleFactorX;
        private readonly float scaleFactorY;
        private readonly float offsetAfterScalingX;
        private readonly float offsetAfterScalingY;
        private readonly int chartWidth;
        private readonly int chartHeight;
        /// <summary>
        /// Canvas rectangle covered by the transformed drawables, as computed by the strategy.
        /// </summary>
        public SKRect Boundaries { get; }

        public FixedAxisDescriptionChartTransformation(float offsetBeforeScalingX, float offsetBeforeScalingY, float scaleFactorX, float scaleFactorY, float offsetAfterScalingX, float offsetAfterScalingY, int chartWidth, int chartHeight, SKRect boundaries)
        {
            this.offsetBeforeScalingX = offsetBeforeScalingX;
            this.offsetBeforeScalingY = offsetBeforeScalingY;
            this.scaleFactorX = scaleFactorX;
            this.scaleFactorY = scaleFactorY;
            this.offsetAfterScalingX = offsetAfterScalingX;
            this.offsetAfterScalingY = offsetAfterScalingY;
            this.chartWidth = chartWidth;
            this.chartHeight = chartHeight;
            Boundaries = boundaries;
        }

        /// <summary>
        /// Example with chartWidth 100, scale 2, before-offset 50 and after-offset 10: x = -20
        /// gives 40, x = 40 gives 140, and x = 120 gives 200 + 50 + 20 + 10 = 280.
        /// </summary>
        public float TransformX(float x)
        {
            float transformedValue;

            if (x < 0)
            {
               transformedValue = x + offsetBeforeScalingX;
            }
            else if (x < chartWidth)
            {
               transformedValue = x * scaleFactorX + offsetBeforeScalingX;
            }
            else
            {
               // Adds the part past the chart width unscaled to the scaled right edge, so the
               // result is continuous at x = chartWidth.
               var offset = x - chartWidth;
               transformedValue = chartWidth * scaleFactorX + offsetBeforeScalingX + offset;
            }

            return transformedValue + offsetAfterScalingX;
        }

        /// <summary>
        /// Same piecewise mapping as TransformX, with chartHeight as the upper edge.
        /// </summary>
        public float TransformY(float y)
        {
            float transformedValue;

            if (y < 0)
            {
               transformedValue = y + offsetBeforeScalingY;
            }
            else if (y < chartHeight)
            {
               transformedValue = y * scaleFactorY + offsetBeforeScalingY;
            }
            else
            {
               var offset = y - chartHeight;
               transformedValue = chartHeight * scaleFactorY + offsetBeforeScalingY + offset;
            }

            return transformedValue + offsetAfterScalingY;
        }

        public float TransformBackX(float x)
        {
            x -= offsetAfterScalingX;
            float transformedBackValue;

            if (x <= 0)
            {
                transformedBackValue = x - offsetBeforeScalingX;
            }
            else if (x - offsetBeforeScalingX < chartWidth * scaleFactorX)
            {
                // With the numbers above, 140 becomes 130 after removing the after-offset; it lies
                // inside the scaled region and returns (130 - 50) / 2 = 40.
                transformedBackValue = (x - offsetBeforeScalingX) / scaleFactorX;
            }
            else
            {
                // Undoes the unscaled tail: 280 becomes 270, then 270 - 50 + 100 - 200 = 120.
                transformedBackValue = x - offsetBeforeScalingX + chartWidth - chartWidth * scaleFactorX;
            }

            return transformedBackValue;
        }

        /// <summary>
        /// Mirror of TransformBackX, using chartHeight and the Y offsets and scale.
        /// </summary>
        public float TransformBackY(float y)
        {
            y -= offsetAfterScalingY;
            float transformedBackValue;

            if (y <= 0)
            {
               transformedBackValue = y - offsetBeforeScalingY;
            }
            else if (y - offsetBeforeScalingY < chartHeight * scaleFactorY)
            {
               transformedBackValue = (y - offsetBeforeScalingY) / scaleFactorY;
            }
            else
            {
               transformedBackValue = y - offsetBeforeScalingY + chartHeight - chartHeight * scaleFactorY;
            }

            return transformedBackValue;
        }
    }
}
