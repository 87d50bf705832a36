/*
 * Returns a new DrawableBuilder on each call, so builders share no drawables or style.
 */
namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableBuilderFactory : IDrawableBuilderFactory
    {
        public IDrawableBuilder CreateDrawableBuilder()
        {
            return new DrawableBuilder();
        }
    }
}
