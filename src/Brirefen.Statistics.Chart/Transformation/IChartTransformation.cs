/*
 * Maps chart coordinates to canvas coordinates and back, within the given boundaries.
 */
using SkiaSharp;

namespace Brirefen.Statistics.Chart.Transformation
{
    public interface IChartTransformation
    {
        SKRect Boundaries { get; }

        float TransformX(float x);

        float TransformY(float y);

        float TransformBackX(float x);

        float TransformBackY(float y);
    }
}
