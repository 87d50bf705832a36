/*
 * Converts a view mode value to the domain view mode type by passing both enum types to
 * EnumExtensions.CastEnum, adding no logic of its own.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EViewModeExtensions
    {
        public static EDomainViewMode ToDomainViewMode(this EViewMode viewMode)
        {
            return EnumExtensions.CastEnum<EViewMode, EDomainViewMode>(viewMode);
        }
    }
}
