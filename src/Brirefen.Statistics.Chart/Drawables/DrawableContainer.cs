/*
 * Holds the list of drawables to render together with the chart's width and height. The list is
 * kept by reference, so later changes made by the caller show through.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableContainer : IDrawableContainer
    {
        public DrawableContainer(IList<IDrawable> drawables, int chartWidth, int chartHeight)
        {
            // A null list goes through Guard.ArgumentNotNull; width and height are not checked
            // here.
            Guard.ArgumentNotNull(drawables, nameof(drawables));

            this.Drawables = drawables;
            this.ChartWidth = chartWidth;
            this.ChartHeight = chartHeight;
        }

        public int ChartWidth { get; }

        public int ChartHeight { get; }

        public IList<IDrawable> Drawables { get; }
    }
}
