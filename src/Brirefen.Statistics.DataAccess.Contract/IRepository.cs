/*
 * Base contract shared by most repositories here, though IUnitRepository does not extend it: async
 * initialization reporting success, and a corruption flag.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IRepository
    {
        bool IsCorrupted { get; }

        Task<bool> InitializeAsync();
    }
}
