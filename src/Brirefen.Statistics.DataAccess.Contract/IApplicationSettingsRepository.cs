/*
 * Contract for reading and writing one ApplicationSettings object; unlike the app configuration
 * update, this update returns an int result.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IApplicationSettingsRepository : IRepository
    {
        Task<ApplicationSettings> GetApplicationSettingsAsync();

        Task<int> UpdateApplicationSettingsAsync(ApplicationSettings applicationSettings);
    }
}
