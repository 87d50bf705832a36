/*
 * Models the interactive table. The table level holds unit choices, count, USP, count range and
 * filter text. Groups per product carry their own USP, and each characteristic has a value, units,
 * a USP value with its range, decimals per unit and a mapping from statistic id to dimension
 * definition.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Core.Contract.InteractiveTable
{
    /// <summary>Where a USP lies: below 5 (LowVery), above 95 (Very), between (None), unknown (Undefined); Less when taken over from the group.</summary>
    public enum EuspRange
    {
        Undefined = 0,
        None,
        LowVery,
        Very,
        Less
    }

    public class InteractiveTableData
    {
        public string DefaultUnit { get; set; }

        public IList<TranslatedItem> Units { get; } = new List<TranslatedItem>();

        public TranslatedItem Unit { get; set; }

        /// <summary>
        /// Nullable, so a table can be without a count.
        /// </summary>
        public double? Count { get; set; }

        public int? Usp { get; set; }

        /// <summary>
        /// Start and end of the count range, each holding its source value and its shown value.
        /// </summary>
        public UnitValue CountRangeStart { get; set; }

        public UnitValue CountRangeEnd { get; set; }

        public string SelectedFilterCriterias { get; set; }

        /// <summary>
        /// Getter-only and created empty, so groups are added rather than assigned.
        /// </summary>
        public IList<InteractiveTableGroup> Groups { get; } = new List<InteractiveTableGroup>();
    }

    public class InteractiveTableGroup
    {
        public TranslatedItem BrirefenProduct { get; set; }

        public string BrirefenProductIconKey { get; set; }

        public TranslatedItem GroupName { get; set; }

        public bool IsVisible { get; set; }

        public int? Usp { get; set; }

        public IList<InteractiveTableCharacteristic> Characteristics { get; } = new List<InteractiveTableCharacteristic>();
    }

    public class InteractiveTableCharacteristic
    {
        public TranslatedItem Name { get; set; }

        public TranslatedItem NameLong { get; set; }

        public bool IsProvisional { get; set; }

        public TranslatedItem Unit { get; set; }

        /// <summary>
        /// Unlike the getter-only lists, this one is settable and can be null.
        /// </summary>
        public IList<TranslatedItem> Units { get; set; }

        public double? Value { get; set; }

        public InteractiveTableUspValue Usp { get; set; }

        /// <summary>Number of decimals by unit key.</summary>
        public IDictionary<string, int> MaxDecimals { get; set; }

        /// <summary>
        /// Created empty and can't be replaced, so entries are added to it and it is never null.
        /// </summary>
        public IDictionary<string, string> StatisticIdToDimensionDefinitionMapping { get; } = new Dictionary<string, string>();

        public string StatisticId { get; set; }
    }

    public class InteractiveTableUspValue
    {
        /// <summary>
        /// The range defaults to Undefined when not given. Value is fixed after construction, but
        /// Range can still be set later.
        /// </summary>
        public InteractiveTableUspValue(int? value, EuspRange range = EuspRange.Undefined)
        {
            Value = value;
            Range = range;
        }

        public int? Value { get; }

        public EuspRange Range { get; set; }
    }
}
