using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// The developer's switches: telemetry mode, and wiping the statistics (also done when a new app version starts).
    /// </summary>
    public class DeveloperService : IDeveloperService
    {
        private readonly IStatisticsRepository statisticsRepository;
        private readonly IDataSyncRepository dataSyncRepository;

        public DeveloperService(IStatisticsRepository statisticsRepository, IDataSyncRepository dataSyncRepository)
        {
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));

            this.statisticsRepository = statisticsRepository;
            this.dataSyncRepository = dataSyncRepository;
        }

        /// <summary>
        /// Async until someone sets another mode.
        /// </summary>
        public ApplicationInsightsLogMode ApplicationInsightsLogMode { get; set; } = ApplicationInsightsLogMode.Async;

        /// <summary>Deletes the stored statistics and forgets their last synchronization, so they are loaded anew.</summary>
        public async Task DeleteStatisticsAsync()
        {
            // Nothing is stored yet at the first start.
            if (!dataSyncRepository.HasExistingFiles())
            {
                // Without existing files, neither the statistics nor the synchronization metadata
                // are touched.
                return;
            }

            // The date is cleared only after the deletion completes. Clearing it makes
            // IsAllDataAvailable report false until statistics are synchronized again.
            await statisticsRepository.DeleteAllStatisticsAsync().ConfigureAwait(false);
            await dataSyncRepository.UpdateDataSyncMetadataAsync(d => d.LastStatisticsSynchronization = null).ConfigureAwait(false);
        }
    }
}
