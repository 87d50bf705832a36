/*
 * Converts a domain operator into the core contract's operator by passing both enum types to the
 * generic CastEnum helper.
 */
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EDomainOperatorExtension
    {
        public static ECoreOperator ToCoreOperator(this EDomainOperator domainOperator)
        {
            return domainOperator.CastEnum<EDomainOperator, ECoreOperator>();
        }
    }
}
