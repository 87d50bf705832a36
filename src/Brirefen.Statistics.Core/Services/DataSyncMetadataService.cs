using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    public class DataSyncMetadataService : IDataSyncMetadataService
    {
        private readonly IDataSyncRepository dataSyncRepository;

        public DataSyncMetadataService(IDataSyncRepository dataSyncRepository)
        {
            Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));

            this.dataSyncRepository = dataSyncRepository;
        }

        /// <summary>
        /// All data are available when statistics, translations, icons and documents have each been stored once (the consistency validator
        /// resets the date of a corrupted repository).
        /// </summary>
        public async Task<bool> IsAllDataAvailable()
        {
            var metadata = await this.dataSyncRepository.GetDataSyncMetadataAsync().ConfigureAwait(false);

            // Each of the four dates must pass IsNotNullOrDefault. For example, statistics stored
            // but icons never stored gives false, so one missing kind blocks the whole answer.
            return metadata.LastStatisticsSynchronization.IsNotNullOrDefault()
                && metadata.LastTranslationSynchronization.IsNotNullOrDefault()
                && metadata.LastIconSynchronization.IsNotNullOrDefault()
                && metadata.LastDocumentSynchronization.IsNotNullOrDefault();
        }
    }
}
