/*
 * Immutable axis-aligned rectangle given by its four edges, which drawables return as their
 * required space. Width and Height are derived as Right-Left and Bottom-Top, so they turn negative
 * if the edges are swapped. IsScalable is true for the shape drawables and false for DrawableText.
 */
namespace Brirefen.Statistics.Chart.Drawables
{
    public class DrawableRect
    {
        public DrawableRect(float left, float top, float right, float bottom, bool isScalable)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
            this.IsScalable = isScalable;
        }

        public float Left { get; }

        public float Top { get; }

        public float Right { get; }

        public float Bottom { get; }

        public float Width => this.Right - this.Left;

        public float Height => this.Bottom - this.Top;

        public bool IsScalable { get; }

        public override string ToString()
        {
            return $"[{this.Left}, {this.Top}, {this.Right}, {this.Bottom}] ({this.Width}x{this.Height})";
        }
    }
}
