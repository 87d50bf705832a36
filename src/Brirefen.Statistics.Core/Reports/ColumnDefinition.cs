/*
 * Per-column report table settings: width, SkiaSharp text alignment, and optional background and
 * text colors.
 */
using SkiaSharp;

namespace Brirefen.Statistics.Core.Reports
{
    public class ColumnDefinition
    {
        public float Width { get; set; }

        public SKTextAlign TextAlignment { get; set; }

        public SKColor? BackgroundColor { get; set; }

        public SKColor? TextColor { get; set; }
    }
}
