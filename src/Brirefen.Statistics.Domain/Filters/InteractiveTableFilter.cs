/*
 * Top-level interactive table filter. Groups is getter-only and created once, so callers add
 * groups to the list instead of replacing it.
 */
namespace Brirefen.Statistics.Domain.Filters
{
    using System.Collections.Generic;

    public class InteractiveTableFilter
    {
        public IList<InteractiveTableGroupFilter> Groups { get; } = new List<InteractiveTableGroupFilter>();
        public double? Count { get; set; }
        public string Unit { get; set; }
        public int? Usp { get; set; }
    }
}
