/*
 * Contract that saves and loads one DomainModelEnumOrdering object, alongside IEnumRepository,
 * which does the same for DomainModelEnums.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IEnumOrderingRepository : IRepository
    {
        Task UpdateDomainModelEnumOrderingAsync(DomainModelEnumOrdering domainModelEnumOrdering);

        Task<DomainModelEnumOrdering> GetDomainModelEnumOrderingAsync();
    }
}
