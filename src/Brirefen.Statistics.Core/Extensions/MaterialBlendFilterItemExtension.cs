/*
 * Copies a single material blend item between the domain and core models. Plain values are
 * assigned directly, while the operator goes through the enum converter for the matching
 * direction. The two methods mirror each other, so a value added to the item must be copied in
 * both. Each method guards against a null item.
 */
using Brirefen.Statistics.Helpers;
using CoreDomain = Brirefen.Statistics.Core.Contract.Domain;
using DomainFilters = Brirefen.Statistics.Domain.Filters;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class MaterialBlendFilterItemExtension
    {
        public static CoreDomain.MaterialBlendFilterItem ToCore(this DomainFilters.MaterialBlendFilterItem materialBlendFilterItem)
        {
            Guard.ArgumentNotNull(materialBlendFilterItem, nameof(materialBlendFilterItem));

            return new CoreDomain.MaterialBlendFilterItem
            {
                Id = materialBlendFilterItem.Id,
                YarnMaterial = materialBlendFilterItem.YarnMaterial,
                BlendPercentage = materialBlendFilterItem.BlendPercentage,
                FinenessDtex = materialBlendFilterItem.FinenessDtex,
                Operator = EDomainOperatorExtension.ToCoreOperator(materialBlendFilterItem.Operator),
                RawMaterialProcessType = materialBlendFilterItem.RawMaterialProcessType
            };
        }

        public static DomainFilters.MaterialBlendFilterItem ToDomain(this CoreDomain.MaterialBlendFilterItem materialBlendFilterItem)
        {
            Guard.ArgumentNotNull(materialBlendFilterItem, nameof(materialBlendFilterItem));

            return new DomainFilters.MaterialBlendFilterItem
            {
                Id = materialBlendFilterItem.Id,
                YarnMaterial = materialBlendFilterItem.YarnMaterial,
                BlendPercentage = materialBlendFilterItem.BlendPercentage,
                FinenessDtex = materialBlendFilterItem.FinenessDtex,
                Operator = EOperatorExtensions.ToDomainOperator(materialBlendFilterItem.Operator),
                RawMaterialProcessType = materialBlendFilterItem.RawMaterialProcessType
            };
        }
    }
}
