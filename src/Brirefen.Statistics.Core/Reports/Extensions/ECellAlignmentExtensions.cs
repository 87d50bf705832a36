/*
 * Maps a table cell alignment to the SkiaSharp text alignment of the same name.
 */
using SkiaSharp;
using System;
using Brirefen.Statistics.Core.Contract.Chart;

namespace Brirefen.Statistics.Core.Reports.Extensions
{
    public static class ECellAlignmentExtensions
    {
        public static SKTextAlign ToTextAlign(this ECellAlignment alignment)
        {
            switch (alignment)
            {
                case ECellAlignment.Left:
                    return SKTextAlign.Left;
                case ECellAlignment.Center:
                    return SKTextAlign.Center;
                case ECellAlignment.Right:
                    return SKTextAlign.Right;
                // Any value other than the three named members, such as a cast integer, throws
                // here instead of falling back to a default.
                default:
                    throw new ArgumentException("Invalid cell alignment");
            }
        }
    }
}
