/*
 * Copies an interactive table filter between the domain and core models, field by field. It copies
 * the top-level count, unit and USP, then each group and each characteristic inside it. The two
 * methods mirror each other, so converting to core and back gives a new object tree with the same
 * values. Only the top-level argument is guarded; a null Groups or Characteristics collection on
 * the source, or a null group, throws NullReferenceException inside the loops.
 */
using Brirefen.Statistics.Helpers;
using CoreDomain = Brirefen.Statistics.Core.Contract.Domain;
using DomainFilters = Brirefen.Statistics.Domain.Filters;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class InteractiveTableFilterExtensions
    {
        public static CoreDomain.InteractiveTableFilter ToCore(this DomainFilters.InteractiveTableFilter interactiveTableFilter)
        {
            Guard.ArgumentNotNull(interactiveTableFilter, nameof(interactiveTableFilter));

            // The target's Groups collection is added to, not assigned, so this relies on the new
            // object providing a ready collection; the same holds for each group's
            // Characteristics.
            var coreFilter = new CoreDomain.InteractiveTableFilter
            {
                Count = interactiveTableFilter.Count,
                Unit = interactiveTableFilter.Unit,
                Usp = interactiveTableFilter.Usp
            };

            // Groups and characteristics are appended in the order they are enumerated, so the
            // source order is kept.
            foreach (var group in interactiveTableFilter.Groups)
            {
                var coreGroup = new CoreDomain.InteractiveTableGroupFilter
                {
                    GroupName = group.GroupName,
                    BrirefenProduct = group.BrirefenProduct,
                    Usp = group.Usp
                };

                foreach (var characteristic in group.Characteristics)
                {
                    var coreCharacteristic = new CoreDomain.InteractiveTableCharacteristicFilter
                    {
                        Name = characteristic.Name,
                        Value = characteristic.Value,
                        Unit = characteristic.Unit,
                        Usp = characteristic.Usp
                    };
                    coreGroup.Characteristics.Add(coreCharacteristic);
                }

                coreFilter.Groups.Add(coreGroup);
            }

            return coreFilter;
        }

        public static DomainFilters.InteractiveTableFilter ToDomain(this CoreDomain.InteractiveTableFilter interactiveTableFilter)
        {
            Guard.ArgumentNotNull(interactiveTableFilter, nameof(interactiveTableFilter));

            var domainFilter = new DomainFilters.InteractiveTableFilter
            {
                Count = interactiveTableFilter.Count,
                Unit = interactiveTableFilter.Unit,
                Usp = interactiveTableFilter.Usp
            };

            // This is the same walk as ToCore with source and target swapped. A field added to one
            // mapping must be added to the other to keep round trips lossless.
            foreach (var group in interactiveTableFilter.Groups)
            {
                var domainGroup = new DomainFilters.InteractiveTableGroupFilter
                {
                    GroupName = group.GroupName,
                    BrirefenProduct = group.BrirefenProduct,
                    Usp = group.Usp
                };

                foreach (var characteristic in group.Characteristics)
                {
                    var domainCharacteristic = new DomainFilters.InteractiveTableCharacteristicFilter
                    {
                        Name = characteristic.Name,
                        Value = characteristic.Value,
                        Unit = characteristic.Unit,
                        Usp = characteristic.Usp
                    };
                    domainGroup.Characteristics.Add(domainCharacteristic);
                }

                domainFilter.Groups.Add(domainGroup);
            }

            return domainFilter;
        }
    }
}
