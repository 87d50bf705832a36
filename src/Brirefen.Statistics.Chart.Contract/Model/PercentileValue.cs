/*
 * A percentile and its value; the debugger shows an instance as, for example, 50%=3.2.
 */
using System.Diagnostics;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    [DebuggerDisplay("{this.Percentile}%={this.Value}")]
    public class PercentileValue
    {
        public int Percentile { get; set; }

        public double Value { get; set; }
    }
}
