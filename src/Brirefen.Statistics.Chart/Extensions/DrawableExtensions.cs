/*
 * Finds the bounding rectangle of drawables by collecting each one's RequiredSpace and passing the
 * list to the rectangle-list GetBoundaries overload.
 */
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Drawables;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class DrawableExtensions
    {
        public static DrawableRect GetBoundaries(this IEnumerable<IDrawable> drawables)
        {
            return drawables.Select((drawable) => drawable.RequiredSpace).ToList().GetBoundaries();
        }
    }
}
