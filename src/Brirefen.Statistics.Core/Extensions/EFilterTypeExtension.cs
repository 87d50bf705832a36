/*
 * Maps the core contract's filter type back to the domain filter type through CastEnum, either for
 * one value or for a whole sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EFilterTypeExtension
    {
        public static EDomainFilterType ToDomainFilterType(this EFilterType filterType)
        {
            return filterType.CastEnum<EFilterType, EDomainFilterType>();
        }

        public static IList<EDomainFilterType> ToDomainFilterTypes(this IEnumerable<EFilterType> filterTypes)
        {
            // ToList runs the conversion eagerly, so each element is converted once at call time;
            // an empty input yields an empty list.
            return filterTypes.Select(c => c.ToDomainFilterType()).ToList();
        }
    }
}
