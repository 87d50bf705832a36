/*
 * Builds a new HorizontalGridLine or VerticalGridLine from a GridLine, copying only Value, Tag and
 * IsMajor; the two methods differ only in the target type.
 */
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Domain;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class GridLineExtensions
    {
        public static HorizontalGridLine ToHorizontalGridLine(this GridLine gridLine)
        {
            return new HorizontalGridLine
                   {
                       Value = gridLine.Value,
                       Tag = gridLine.Tag,
                       IsMajor = gridLine.IsMajor,
                   };
        }

        public static VerticalGridLine ToVerticalGridLine(this GridLine gridLine)
        {
            return new VerticalGridLine
                   {
                       Value = gridLine.Value,
                       Tag = gridLine.Tag,
                       IsMajor = gridLine.IsMajor,
                   };
        }
    }
}
