/*
 * Converts a domain filter type into the core contract's filter type by passing both enum types to
 * the generic CastEnum helper.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EDomainFilterTypeExtension
    {
        public static EFilterType ToFilterType(this EDomainFilterType domainFilterType)
        {
            return domainFilterType.CastEnum<EDomainFilterType, EFilterType>();
        }
    }
}
