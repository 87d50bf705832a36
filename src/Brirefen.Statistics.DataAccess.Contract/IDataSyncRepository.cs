/*
 * Contract around one DataSyncMetadata record: read it, or change it by passing a callback that
 * receives the record, plus a synchronous check for existing files.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IDataSyncRepository : IRepository
    {
        Task<DataSyncMetadata> GetDataSyncMetadataAsync();

        Task<int> UpdateDataSyncMetadataAsync(Action<DataSyncMetadata> update);

        bool HasExistingFiles();
    }
}
