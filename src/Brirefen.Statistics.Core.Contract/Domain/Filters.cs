/*
 * Filter models. A blend filter is a list of items, each with a percentage, a material, a fineness
 * in dtex with an operator, and a process type. A raw material specification lists the choices
 * available for one material. The specification filter names an item and flags for the parts to
 * ignore. The interactive table filter nests groups and their characteristics, each of which can
 * carry its own USP.
 */
using System;
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Contract.Domain
{
    public class MaterialBlendFilter
    {
        public IList<MaterialBlendFilterItem> MaterialBlends { get; set; } = new List<MaterialBlendFilterItem>();
    }

    public class MaterialBlendFilterItem
    {
        /// <summary>
        /// Identifies the item across lookups; RawMaterialFilterSpecificationFilter.Id refers to
        /// it.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable, so an item can be left without a percentage.
        /// </summary>
        public int? BlendPercentage { get; set; }

        public string YarnMaterial { get; set; }

        public double? FinenessDtex { get; set; }

        /// <summary>
        /// One of ECoreOperator's fineness operators, applied together with FinenessDtex.
        /// </summary>
        public ECoreOperator Operator { get; set; }

        public string RawMaterialProcessType { get; set; }
    }

    public class RawMaterialFilterSpecification
    {
        public TranslatedItemWithIcon YarnMaterial { get; set; }

        /// <summary>
        /// Entries are nullable Tex values, so the list can hold null.
        /// </summary>
        public IList<Tex?> Finenesses { get; set; }

        public IList<TranslatedItemWithIcon> ProcessTypes { get; set; }

        /// <summary>
        /// Together with MaterialPercentageMax, gives the range of blend percentages available.
        /// </summary>
        public int MaterialPercentageMin { get; set; }

        public int MaterialPercentageMax { get; set; }
    }

    /// <summary>Which parts of the blend filter item <see cref="Id"/> to leave out when the specifications are looked up.</summary>
    public class RawMaterialFilterSpecificationFilter
    {
        public Guid Id { get; set; }

        public bool IgnoreMaterialType { get; set; }

        public bool IgnoreProcessType { get; set; }

        public bool IgnoreFineness { get; set; }

        public bool IgnoreBlendRatio { get; set; }

        public bool IgnoreAllMaterialTypes { get; set; }

        public bool IgnoreAllBlendRatios { get; set; }

        public bool IgnoreAllProcessTypes { get; set; }

        public bool IgnoreAllFinenesses { get; set; }

        public bool EnsureBlendPartnerCount { get; set; }
    }

    public class InteractiveTableFilter
    {
        /// <summary>
        /// Getter-only and created empty, so groups are added to it and it is never null.
        /// </summary>
        public IList<InteractiveTableGroupFilter> Groups { get; } = new List<InteractiveTableGroupFilter>();

        /// <summary>
        /// A count whose unit is given in Unit.
        /// </summary>
        public double? Count { get; set; }

        public string Unit { get; set; }

        public int? Usp { get; set; }
    }

    public class InteractiveTableGroupFilter
    {
        public string BrirefenProduct { get; set; }

        public string GroupName { get; set; }

        public int? Usp { get; set; }

        public IList<InteractiveTableCharacteristicFilter> Characteristics { get; } = new List<InteractiveTableCharacteristicFilter>();
    }

    public class InteractiveTableCharacteristicFilter
    {
        public string Name { get; set; }

        public double? Value { get; set; }

        public string Unit { get; set; }

        public int? Usp { get; set; }

        /// <summary>
        /// Where the USP lies, as described on EuspRange.
        /// </summary>
        public EuspRange UspRange { get; set; }
    }
}
