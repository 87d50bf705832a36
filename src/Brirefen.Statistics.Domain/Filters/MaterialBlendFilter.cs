using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.Filters
{
    /// <summary>
    /// represents basic filter for material blend for data query
    /// </summary>
    public class MaterialBlendFilter
    {
        /// <summary>
        /// creates new instance of <see cref="MaterialBlendFilter"/>
        /// </summary>
        public MaterialBlendFilter()
        {
            // starts as an empty set, so enumeration does not meet null by default; items compare
            // by reference, so value-equal items are not merged
            MaterialBlends = new HashSet<MaterialBlendFilterItem>();
        }

        /// <summary>
        /// gets or sets whether to check for absence of blend partner count for group by material blend
        /// </summary>
        public bool EnsureBlendPartnerCount { get; set; }

        /// <summary>
        /// gets or sets material blends
        /// </summary>
        public IEnumerable<MaterialBlendFilterItem> MaterialBlends { get; set; }
    }
}
