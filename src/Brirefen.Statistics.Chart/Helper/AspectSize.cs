/*
 * An immutable pair of integer width and height; ToString renders it as "Width: w, Height: h".
 */
namespace Brirefen.Statistics.Chart.Helper
{
	public class AspectSize
    {
        public int Width { get; }
        public int Height { get; }

        public AspectSize(int width, int height)
        {
            Height = height;
            Width = width;
        }

        public override string ToString()
        {
            return $"Width: {Width}, Height: {Height}";
        }
    }
}
