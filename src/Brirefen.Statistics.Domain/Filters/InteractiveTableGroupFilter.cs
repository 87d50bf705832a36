/*
 * Filters one product group. Characteristics is a getter-only list created with the object, so
 * entries are added to it, never assigned.
 */
namespace Brirefen.Statistics.Domain.Filters
{
    using System.Collections.Generic;

    public class InteractiveTableGroupFilter
    {
        public string BrirefenProduct { get; set; }
        public string GroupName { get; set; }
        public int? Usp { get; set; }
        public IList<InteractiveTableCharacteristicFilter> Characteristics { get; } = new List<InteractiveTableCharacteristicFilter>();
    }
}
