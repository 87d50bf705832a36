/*
 * Contract around one stored UserSession: read it, update it, clear it, and check whether one
 * exists.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IUserSessionRepository : IRepository
    {
        Task<UserSession> GetUserSessionAsync();

        Task<int> UpdateUserSessionAsync(UserSession userSession);

        Task<int> ClearUserSessionAsync();

        Task<bool> UserSessionExistsAsync();
    }
}
