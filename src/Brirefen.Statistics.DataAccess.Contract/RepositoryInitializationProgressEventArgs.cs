/*
 * Immutable progress snapshot for repository initialization, giving the total and the number done;
 * for example, 3 of 12 means 25 percent.
 */
using System;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public class RepositoryInitializationProgressEventArgs : EventArgs
    {
        public int TotalRepositories { get; }

        public int RepositoriesInitialized { get; }

        /// <summary>
        /// Both values are stored as given, with no check that the initialized count stays within
        /// the total.
        /// </summary>
        public RepositoryInitializationProgressEventArgs(int totalRepositories, int repositoriesInitialized)
        {
            TotalRepositories = totalRepositories;
            RepositoriesInitialized = repositoriesInitialized;
        }
    }
}
