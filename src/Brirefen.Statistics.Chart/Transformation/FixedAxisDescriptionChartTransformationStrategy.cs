/*
 * Computes the transformation that fits all drawables into the configured area. The part of their
 * bounding box outside the chart area counts as a fixed border and keeps its size. Only the chart
 * area is scaled to fill the space the border leaves.
 */
using System;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Helpers;
using SkiaSharp;

namespace Brirefen.Statistics.Chart.Transformation
{
    public class FixedAxisDescriptionChartTransformationStrategy : IChartTransformationStrategy
    {
        public IChartTransformation GetChartTransformation(IDrawableContainer drawableContainer, ChartDrawConfig config)
        {
            Guard.ArgumentNotNull(drawableContainer, nameof(drawableContainer));
            Guard.ArgumentNotNull(config, nameof(config));

            var drawableRect = drawableContainer.Drawables.GetBoundaries();

            // Shifts the bounding box so its left and top edges land at zero.
            var translationX = -drawableRect.Left;
            var translationY = -drawableRect.Top;

            var fixedBorderElementSize = GetFixedBorderElementSize(drawableContainer, drawableRect);
            // Example: a config width of 800, a bounding width of 600 and a ChartWidth of 500
            // leave a border of 100, so scaleX = 700 / 500 = 1.4.
            var scaleX = (config.Width - fixedBorderElementSize.Width) / (drawableRect.Width - fixedBorderElementSize.Width);
            var scaleY = (config.Height - fixedBorderElementSize.Height) / (drawableRect.Height - fixedBorderElementSize.Height);
            if (config.PreserveRatio)
            {
                // Takes the smaller factor so that both axes stay inside the area.
                scaleX = scaleY = Math.Min(scaleX, scaleY);
            }

            var offsetX = config.OffsetX;
            var offsetY = config.OffsetY;
            // With the example, 500·1.4 + 100 = 800 fills the width exactly. Centering shifts by
            // half of any leftover, which arises when PreserveRatio lowered one factor.
            var surfaceWidth = drawableContainer.ChartWidth * scaleX + fixedBorderElementSize.Width;
            var surfaceHeight = drawableContainer.ChartHeight * scaleY + fixedBorderElementSize.Height;
            if (config.HorizontallyCenterChart)
            {
                offsetX += (config.Width - surfaceWidth) / 2;
            }
            if (config.VerticallyCenterChart)
            {
                offsetY += (config.Height - surfaceHeight) / 2;
            }

            var resultingDrawableRect = new SKRect(offsetX, offsetY, offsetX + surfaceWidth, offsetY + surfaceHeight);
            return new FixedAxisDescriptionChartTransformation(translationX, translationY, scaleX, scaleY, offsetX, offsetY, drawableContainer.ChartWidth, drawableContainer.ChartHeight, resultingDrawableRect);
        }

        private SKSize GetFixedBorderElementSize(IDrawableContainer drawableContainer, DrawableRect boundaries)
        {
            var fixedBorderElementWidth = boundaries.Right - boundaries.Left - drawableContainer.ChartWidth;
            var fixedBorderElementHeight = boundaries.Bottom - boundaries.Top - drawableContainer.ChartHeight;
            return new SKSize(fixedBorderElementWidth, fixedBorderElementHeight);
        }
    }
}
