/*
 * Patches the user name with an access token; no result is returned.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Services
{
    public interface IUserPatchService
    {
        Task PatchUsernameAsync(string accessToken);
    }
}
