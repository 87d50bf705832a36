/*
 * Contract for UserSettings: read by user id, update, and create a temporary settings object
 * without any user id.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IUserSettingsRepository : IRepository
    {
        Task<UserSettings> GetUserSettingsAsync(string userId);

        Task<int> UpdateUserSettingsAsync(UserSettings userSettings);

        Task<UserSettings> CreateTempUserSettingsAsync();
    }
}
