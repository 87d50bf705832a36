/*
 * Immutable integer coordinate pair; the DebuggerDisplay attribute shows it as [X, Y] in the
 * debugger.
 */
using System.Diagnostics;

namespace Brirefen.Statistics.Chart.Domain
{
    [DebuggerDisplay("[{this.X}, {this.Y}]")]
    public class Point
    {
        public Point(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public int X { get; }

        public int Y { get; }
    }
}
