/*
 * Contract for saving and loading one AppConfiguration object as a whole; as an IRepository it
 * also carries the corruption flag and initialization call.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IAppConfigurationRepository : IRepository
    {
        Task UpdateAppConfigurationAsync(AppConfiguration appConfiguration);

        Task<AppConfiguration> GetApplicationConfigurationAsync();
    }
}
