/*
 * Runs a component's asynchronous initialization.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Contract.Configuration
{
    public interface IInitializer
    {
        Task InitializeAsync();
    }
}
