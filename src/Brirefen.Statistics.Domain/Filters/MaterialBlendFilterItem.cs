using System;

namespace Brirefen.Statistics.Domain.Filters
{
    /// <summary>
    /// represents basic filter for material blend for data query
    /// </summary>
    public class MaterialBlendFilterItem
    {
        /// <summary>
        /// gets or sets id for <see cref="MaterialBlendFilterItem"/>
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// gets or sets percentage of blending
        /// </summary>
        public int? BlendPercentage { get; set; }
        
        /// <summary>
        /// gets or sets yarn material details
        /// </summary>
        public string YarnMaterial { get; set; }
        
        /// <summary>
        /// gets or sets fineness dtex for yarn material
        /// </summary>
        public double? FinenessDtex { get; set; }
        
        /// <summary>
        /// gets or sets operator for filter items
        /// </summary>
        public EDomainOperator Operator { get; set; }

        /// <summary>
        /// gets or sets process type for raw materials
        /// </summary>
        public string RawMaterialProcessType { get; set; }
    }
}
