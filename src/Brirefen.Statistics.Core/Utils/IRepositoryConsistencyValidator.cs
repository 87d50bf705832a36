/*
 * Validates repositories and returns no result, so an outcome can only show as a faulted task or
 * as side effects.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Utils
{
    public interface IRepositoryConsistencyValidator
    {
        Task ValidateRepositoriesAsync();
    }
}
