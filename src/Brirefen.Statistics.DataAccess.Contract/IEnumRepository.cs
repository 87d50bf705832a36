/*
 * Contract that saves and loads one DomainModelEnums object as a whole, with no partial update or
 * lookup.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IEnumRepository : IRepository
    {
        Task UpdateDomainModelEnumsAsync(DomainModelEnums domainModelEnums);

        Task<DomainModelEnums> GetDomainModelEnumsAsync();
    }
}
