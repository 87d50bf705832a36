/*
 * Converts a domain view type into the core contract's view type by passing both enum types to the
 * generic CastEnum helper.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EDomainViewTypeExtensions
    {
        public static EViewType ToViewType(this EDomainViewType domainViewType)
        {
            return domainViewType.CastEnum<EDomainViewType, EViewType>();
        }
    }
}
