/*
 * A set of drawables together with the chart width and height they occupy.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Drawables
{
    public interface IDrawableContainer
    {
        int ChartWidth { get; }

        int ChartHeight { get; }

        IList<IDrawable> Drawables { get; }
    }
}
