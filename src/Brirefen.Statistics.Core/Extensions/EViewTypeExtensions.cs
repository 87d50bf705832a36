/*
 * Converts a view type value to the domain view type by passing both enum types to
 * EnumExtensions.CastEnum, adding no logic of its own.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EViewTypeExtensions
    {
        public static EDomainViewType ToDomainViewType(this EViewType viewType)
        {
            return EnumExtensions.CastEnum<EViewType, EDomainViewType>(viewType);
        }
    }
}
