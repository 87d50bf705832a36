/*
 * Contracts for the level 2 filter choice and for the mobile core's start-up of repositories and
 * resources, each reporting its progress through its own event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Core.Contract
{
    public interface IFilterSelectionProvider
    {
        /// <summary>The level 2 filter types that apply to the chosen level 1 filter.</summary>
        Task<IList<EFilterType>> GetPossibleFiltersAsync();
    }

    public interface IMobileCore
    {
        /// <summary>
        /// Both events carry ProgressEventArgs, whose PercentageDone is derived from the step
        /// counts.
        /// </summary>
        event EventHandler<ProgressEventArgs> RepositoryInitializationProgress;

        event EventHandler<ProgressEventArgs> ResourceInitializationProgress;

        Task InitializeRepositoriesAsync();

        Task InitializeResourcesAsync();
    }
}
