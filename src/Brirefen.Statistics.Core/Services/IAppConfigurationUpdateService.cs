/*
 * Applies a fetched AppConfiguration through one method that returns Task with no result.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Services
{
    public interface IAppConfigurationUpdateService
    {
        Task UpdateAppConfigurationAsync(AppConfiguration appConfiguration);
    }
}
