using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Transformation;
using Brirefen.Statistics.Helpers;
using SkiaSharp;
using System.Linq;

namespace Brirefen.Statistics.Chart
{
    public class DrawEngine : IDrawEngine
    {
        // only used for development 
        private const bool DrawDebugBorders = false;

        private readonly IChartTransformationStrategy chartTransformationStrategy;
        private readonly ITextScalingStrategy textScalingStrategy;

        public DrawEngine(IChartTransformationStrategy chartTransformationStrategy, ITextScalingStrategy textScalingStrategy)
        {
            Guard.ArgumentNotNull(chartTransformationStrategy, nameof(chartTransformationStrategy));
            Guard.ArgumentNotNull(textScalingStrategy, nameof(textScalingStrategy));

            this.chartTransformationStrategy = chartTransformationStrategy;
            this.textScalingStrategy = textScalingStrategy;
        }

        /// <summary>
        /// This method
        /// 
        /// 1. Calculates the maximum size of the given drawables
        /// 2. Dynamically adjust the scale of the text
        /// 3. Calculates the transformation matrix
        /// 4. Draw all drawables on the given canvas
        /// </summary>
        /// <param name="drawableContainer"></param>
        /// <param name="canvas"></param>
        public IChartTransformation Draw(IDrawableContainer drawableContainer, ISkCanvas canvas, ChartDrawConfig config)
        {
            // The transformation is computed first because text scaling takes it as input; drawing
            // comes last so it uses both results.
            var chartTransformation = chartTransformationStrategy.GetChartTransformation(drawableContainer, config);
            textScalingStrategy.ScaleTexts(drawableContainer, config, chartTransformation);

            // Transform all drawings and draw them on the canvas
            foreach (var drawable in drawableContainer.Drawables)
            {
               // Every drawable maps its own coordinates through the same transformation, so all
               // parts line up on the canvas.
               drawable.Draw(canvas, chartTransformation);
            }

            // Returned so the caller can reuse the exact mapping that was used to draw.
            return chartTransformation;
        }

        // Debug method
        private static void AddRequestedSizeDebugBox(IDrawableContainer drawableContainer, IChartTransformation chartTransformation, ISkCanvas canvas, ChartDrawConfig config)
        {
            // Red border marks the area the config grants to the chart.
            canvas.DrawBorder(config.OffsetX, config.OffsetY, config.Width, config.Height, SKColors.Red);
            // Blue border marks the bounds of all drawables' required space after transformation,
            // for comparing against the red area.
            var drawableRect = drawableContainer.Drawables.Select(n => n.RequiredSpace).ToList().GetBoundaries();
            var rect = chartTransformation.Transform(drawableRect).ToSkRect();
            canvas.DrawBorder(rect, SKColors.Blue);
        }
    }
}
