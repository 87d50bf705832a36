/*
 * Provides the text-scaling step the draw engine runs after computing the chart transformation.
 */
namespace Brirefen.Statistics.Chart.Transformation
{
    public class TextScalingStrategy : ITextScalingStrategy
    {
        public void ScaleTexts(Drawables.IDrawableContainer drawableContainer, Contract.ChartDrawConfig config, IChartTransformation chartTransformation)
        {
        }
    }
}
