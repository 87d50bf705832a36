/*
 * Converts a domain view mode into the core contract's view mode by passing both enum types to the
 * generic CastEnum helper.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EDomainViewModeExtensions
    {
        public static EViewMode ToViewMode(this EDomainViewMode domainViewMode)
        {
            return domainViewMode.CastEnum<EDomainViewMode, EViewMode>();
        }
    }
}
