/*
 * Collects sixteen repositories and initializes them in sequence. After each one it raises
 * InitializationProgress with the total and the number done so far. The combined result is true
 * only when every repository reported success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess
{
    /// <summary>
    /// Initializes every repository one after the other, reporting the progress after each.
    /// </summary>
    public class RepositoryInitializer : IRepositoryInitializer
    {
        private readonly IList<IRepository> repositories;

        public RepositoryInitializer(
            IAppConfigurationRepository appConfigurationRepository,
            IApplicationSettingsRepository applicationSettingsRepository,
            ICharacteristicUnitFormatRepository characteristicUnitFormatRepository,
            IChartRepository chartRepository,
            IDataSyncRepository dataSyncRepository,
            IDimensionDefinitionRepository dimensionDefinitionRepository,
            IDocumentRepository documentRepository,
            IEnumOrderingRepository enumOrderingRepository,
            IEnumRepository enumRepository,
            IFilterRepository filterRepository,
            IIconRepository iconRepository,
            IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository,
            IStatisticsRepository statisticsRepository,
            ITranslationRepository translationRepository,
            IUserSessionRepository userSessionRepository,
            IUserSettingsRepository userSettingsRepository)
        {
            // The array order here is the order of initialization and of progress reports.
            repositories = new IRepository[]
            {
                appConfigurationRepository, applicationSettingsRepository, characteristicUnitFormatRepository, chartRepository,
                dataSyncRepository, dimensionDefinitionRepository, documentRepository, enumOrderingRepository, enumRepository,
                filterRepository, iconRepository, materialStateGroupUnitFormatRepository, statisticsRepository,
                translationRepository, userSessionRepository, userSettingsRepository
            };
            foreach (var repository in repositories)
            {
                // Any null repository throws here, with the message naming "repository" rather
                // than the constructor parameter.
                Guard.ArgumentNotNull(repository, nameof(repository));
            }
        }

        public event EventHandler<RepositoryInitializationProgressEventArgs> InitializationProgress;

        /// <returns>True if every repository was initialized without corrupted data</returns>
        public async Task<bool> InitializeAsync()
        {
            bool initialized = true;
            for (int i = 0; i < repositories.Count; i++)
            {
                // The non-short-circuit & means that each repository is still initialized after an
                // earlier one returned false. An exception stops the loop and skips the rest.
                initialized &= await repositories[i].InitializeAsync().ConfigureAwait(false);
                // Reports (total, done), e.g. (16, 1) after the first repository and (16, 16)
                // after the last, on whatever thread the await resumed on.
                InitializationProgress?.Invoke(this, new RepositoryInitializationProgressEventArgs(repositories.Count, i + 1));
            }
            return initialized;
        }
    }
}
