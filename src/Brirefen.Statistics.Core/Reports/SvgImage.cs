/*
 * Holds SVG image bytes together with a width and height.
 */
namespace Brirefen.Statistics.Core.Reports
{
    public class SvgImage
    {
        public byte[] Image { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}
