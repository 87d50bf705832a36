/*
 * Maps a value to the color of the first threshold, in listed order, that the value does not
 * exceed. For example, 30 gets the 50 color, and anything above 95 falls through to the last
 * entry.
 */
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Brirefen.Statistics.Core.Reports.Utils
{
    public static class UspColorHelper
    {
        public static SKColor GetColorFromUspValue(double usp)
        {
            var uspDefinitions = new Dictionary<int, string>
            {
                { 5,  "#009abd"},
                { 25, "#3b8836"},
                { 50, "#75b726"},
                { 75, "#d8833f"},
                { 95, "#b43a8c"},
                { int.MaxValue,  "#c12a2a"}
            };

            return SKColor.Parse(uspDefinitions.First(c => usp <= c.Key).Value);
        }
    }
}
