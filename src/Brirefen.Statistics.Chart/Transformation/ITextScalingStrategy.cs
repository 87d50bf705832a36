/*
 * Scales the texts of a container's drawables, given the draw config and the chart transformation.
 */
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Drawables;

namespace Brirefen.Statistics.Chart.Transformation
{
    public interface ITextScalingStrategy
    {
        void ScaleTexts(IDrawableContainer drawableContainer, ChartDrawConfig config, IChartTransformation chartTransformation);
    }
}
