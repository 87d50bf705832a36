/*
 * Works out the chart transformation for a container of drawables and a draw config.
 */
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Drawables;

namespace Brirefen.Statistics.Chart.Transformation
{
    public interface IChartTransformationStrategy
    {
        IChartTransformation GetChartTransformation(IDrawableContainer drawableContainer, ChartDrawConfig config);
    }
}
