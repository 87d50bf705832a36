/*
 * Opens the repositories in one call and refreshes the downloadable resources in another, and
 * reports progress for each through its own event. InitializeRepositoriesAsync listens to the
 * initializer's progress event only while InitializeAsync runs, forwarding each report as its own,
 * and starts the consistency validation only after InitializeAsync has returned without an
 * exception. InitializeResourcesAsync builds three deferred update calls and hands them, together
 * with a progress callback, to WhenTaskDone. It then starts them together and waits for all of
 * them. The resourceUpdatesDone field carries the running count that this callback reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// Loads the app's data: opens the repositories, then updates translations, icons and documents from the Services API.
    /// </summary>
    public class MobileCore : IMobileCore
    {
        private readonly IRepositoryInitializer repositoryInitializer;
        private readonly IRepositoryConsistencyValidator repositoryConsistencyValidator;
        private readonly ITranslationSyncService translationSyncService;
        private readonly IIconSyncService iconSyncService;
        private readonly IDocumentSyncService documentSyncService;
        private readonly ILastUpdateService lastUpdateService;
        private readonly IApplicationSettings settings;
        /// <summary>
        /// Number of resource updates finished in the current InitializeResourcesAsync call. It is
        /// set to 0 at the start of each call and is raised only through Interlocked.Increment.
        /// </summary>
        private int resourceUpdatesDone;

        public MobileCore(
            IRepositoryInitializer repositoryInitializer,
            IRepositoryConsistencyValidator repositoryConsistencyValidator,
            ITranslationSyncService translationSyncService,
            IIconSyncService iconSyncService,
            IDocumentSyncService documentSyncService,
            ILastUpdateService lastUpdateService,
            IApplicationSettings settings)
        {
            Guard.ArgumentNotNull(repositoryInitializer, nameof(repositoryInitializer));
            Guard.ArgumentNotNull(repositoryConsistencyValidator, nameof(repositoryConsistencyValidator));
            Guard.ArgumentNotNull(translationSyncService, nameof(translationSyncService));
            Guard.ArgumentNotNull(iconSyncService, nameof(iconSyncService));
            Guard.ArgumentNotNull(documentSyncService, nameof(documentSyncService));
            Guard.ArgumentNotNull(lastUpdateService, nameof(lastUpdateService));
            Guard.ArgumentNotNull(settings, nameof(settings));

            this.repositoryInitializer = repositoryInitializer;
            this.repositoryConsistencyValidator = repositoryConsistencyValidator;
            this.translationSyncService = translationSyncService;
            this.iconSyncService = iconSyncService;
            this.documentSyncService = documentSyncService;
            this.lastUpdateService = lastUpdateService;
            this.settings = settings;
        }

        public event EventHandler<ProgressEventArgs> RepositoryInitializationProgress;

        public event EventHandler<ProgressEventArgs> ResourceInitializationProgress;

        public async Task InitializeRepositoriesAsync()
        {
            // The handler is attached before InitializeAsync starts, so no progress report is
            // missed. The finally block removes it even when InitializeAsync throws; otherwise a
            // later call would attach a second copy and every report would be forwarded twice.
            this.repositoryInitializer.InitializationProgress += this.OnRepositoryInitializationProgress;
            try
            {
                await this.repositoryInitializer.InitializeAsync().ConfigureAwait(false);
            }
            finally
            {
                this.repositoryInitializer.InitializationProgress -= this.OnRepositoryInitializationProgress;
            }

            // This line is reached only if InitializeAsync did not throw. An exception skips the
            // validation and goes to the caller.
            await this.repositoryConsistencyValidator.ValidateRepositoriesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Updates translations, icons and documents side by side with the last update dates of the Services API.
        /// </summary>
        public async Task InitializeResourcesAsync()
        {
            // Both ids are read once here and captured by the lambdas below. The documents update
            // uses only the application id, so it gets a single date.
            var applicationId = this.settings.ApplicationId;
            var dataStoreId = this.settings.DataStoreId;
            // The updates are stored as functions rather than tasks, so none of them starts until
            // Select invokes it inside Task.WhenAll.
            var updates = new List<Func<Task<bool>>>
            {
                () => this.translationSyncService.UpdateTranslationsAsync(
                    this.lastUpdateService.GetLastTranslationUpdateDate(applicationId), this.lastUpdateService.GetLastTranslationUpdateDate(dataStoreId)),
                () => this.iconSyncService.UpdateIconsAsync(
                    this.lastUpdateService.GetLastIconUpdateDate(applicationId), this.lastUpdateService.GetLastIconUpdateDate(dataStoreId)),
                () => this.documentSyncService.UpdateDocumentsAsync(this.lastUpdateService.GetLastDocumentUpdateDate(applicationId))
            };

            // Resetting the count makes a second call report 1, 2, 3 again instead of going on
            // from 4.
            this.resourceUpdatesDone = 0;
            // The callbacks may run on different threads because of ConfigureAwait(false), so the
            // count is raised atomically. If each callback runs once as its update ends, three
            // updates give progress (3, 1), (3, 2), (3, 3). The bool results are discarded, and if
            // an update throws, WhenAll waits for the others and then rethrows.
            await Task.WhenAll(updates.WhenTaskDone(() => this.ResourceInitializationProgress?.Invoke(
                this, new ProgressEventArgs(updates.Count, Interlocked.Increment(ref this.resourceUpdatesDone)))).Select(c => c())).ConfigureAwait(false);
        }

        private void OnRepositoryInitializationProgress(object sender, RepositoryInitializationProgressEventArgs eventArgs)
        {
            // Re-raises the initializer's report with this object as the sender, carrying over its
            // total and done counts.
            this.RepositoryInitializationProgress?.Invoke(this, new ProgressEventArgs(eventArgs.TotalRepositories, eventArgs.RepositoriesInitialized));
        }
    }
}
