/*
 * One drawable chart element: its layer, the space it needs, and its drawing through a chart
 * transformation.
 */
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Transformation;

namespace Brirefen.Statistics.Chart.Drawables
{
    public interface IDrawable
    {
        int Layer { get; }

        DrawableRect RequiredSpace { get; }

        void Draw(ISkCanvas canvas, IChartTransformation chartTransformation);
    }
}
