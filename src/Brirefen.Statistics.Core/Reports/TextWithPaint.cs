/*
 * Pairs a piece of text with the paint it is drawn with; both are fixed at construction.
 */
using SkiaSharp;
using System.Diagnostics;

namespace Brirefen.Statistics.Core.Reports
{
    [DebuggerDisplay("{this.Text}")]
    public class TextWithPaint
    {
        public string Text { get; }

        public SKPaint Paint { get; }

        public TextWithPaint(string text, SKPaint paint)
        {
            Text = text;
            Paint = paint;
        }
    }
}
