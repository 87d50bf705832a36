/*
 * Draws a drawable container on a canvas with a draw config, and returns the transformation that
 * placed the drawables.
 */
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart
{
    public interface IDrawEngine
    {
        IChartTransformation Draw(IDrawableContainer drawableContainer, ISkCanvas canvas, ChartDrawConfig config);
    }
}
