/*
 * Holds one characteristic condition inside a group filter: a name, an optional value, a unit, an
 * optional Usp and a statistic id.
 */
namespace Brirefen.Statistics.Domain.Filters
{
    public class InteractiveTableCharacteristicFilter
    {
        public string Name { get; set; }
        public double? Value { get; set; }
        public string Unit { get; set; }
        public int? Usp { get; set; }
        public string StatisticId { get; set; }
    }
}
