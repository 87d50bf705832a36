/*
 * Converts a core operator value to the domain operator type by passing both enum types to
 * EnumExtensions.CastEnum, adding no logic of its own.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EOperatorExtensions
    {
        public static EDomainOperator ToDomainOperator(this ECoreOperator op)
        {
            return EnumExtensions.CastEnum<ECoreOperator, EDomainOperator>(op);
        }
    }
}
