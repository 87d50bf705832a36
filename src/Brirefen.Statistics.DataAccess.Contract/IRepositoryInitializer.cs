/*
 * Contract for initializing repositories as one step, reporting progress through an event whose
 * args carry total and completed counts.
 */
using System;
using System.Threading.Tasks;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IRepositoryInitializer
    {
        event EventHandler<RepositoryInitializationProgressEventArgs> InitializationProgress;

        Task<bool> InitializeAsync();
    }
}
