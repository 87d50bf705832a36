/*
 * Creates a drawable builder for a chart to fill.
 */
namespace Brirefen.Statistics.Chart.Drawables
{
    public interface IDrawableBuilderFactory
    {
        IDrawableBuilder CreateDrawableBuilder();
    }
}
