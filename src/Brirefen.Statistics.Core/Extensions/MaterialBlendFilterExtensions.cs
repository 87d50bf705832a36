/*
 * Converts a material blend filter between the domain and core models. Each blend item is mapped
 * through MaterialBlendFilterItemExtension, and the results are wrapped in a new filter.
 */
using System.Linq;
using Brirefen.Statistics.Helpers;
using CoreDomain = Brirefen.Statistics.Core.Contract.Domain;
using DomainFilters = Brirefen.Statistics.Domain.Filters;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class MaterialBlendFilterExtensions
    {
        public static CoreDomain.MaterialBlendFilter ToCore(this DomainFilters.MaterialBlendFilter materialBlendFilter)
        {
            Guard.ArgumentNotNull(materialBlendFilter, nameof(materialBlendFilter));

            // ToList runs the mapping immediately, so the new filter holds its own list. A null
            // item throws in the item converter's guard, and a null MaterialBlends list makes
            // Select throw ArgumentNullException.
            var materialBlends = materialBlendFilter.MaterialBlends
                .Select(item => MaterialBlendFilterItemExtension.ToCore(item))
                .ToList();

            return new CoreDomain.MaterialBlendFilter
            {
                MaterialBlends = materialBlends
            };
        }

        public static DomainFilters.MaterialBlendFilter ToDomain(this CoreDomain.MaterialBlendFilter materialBlendFilter)
        {
            Guard.ArgumentNotNull(materialBlendFilter, nameof(materialBlendFilter));

            var materialBlends = materialBlendFilter.MaterialBlends
                .Select(item => MaterialBlendFilterItemExtension.ToDomain(item))
                .ToList();

            return new DomainFilters.MaterialBlendFilter
            {
                MaterialBlends = materialBlends
            };
        }
    }
}
