/*
 * Keeps one DataSyncMetadata record in a lazily created JSON file storage and lets callers change
 * it through a callback. UpdateDataSyncMetadataAsync holds an AsyncLock while it reads the current
 * record, applies the callback and writes the result back. Concurrent updates through this
 * instance therefore run one after another instead of overwriting each other's changes. Dispose
 * releases that lock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Extensions;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class DataSyncRepository : IDataSyncRepository, IDisposable
    {
        /// <summary>
        /// Guards only the read-modify-write in UpdateDataSyncMetadataAsync; plain reads do not
        /// take it.
        /// </summary>
        private readonly AsyncLock asyncLock = new AsyncLock();

        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<DataSyncMetadata> jsonFileStorage;
        private IJsonFileStorage<DataSyncMetadata> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<DataSyncMetadata>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public DataSyncRepository([NotNull] IJsonFileStorageFactory jsonFileStorageFactory)
        {
            Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));
            this.jsonFileStorageFactory = jsonFileStorageFactory;
        }

        public async Task<bool> InitializeAsync()
        {
            // We clear cache, because other parts of the app already might have accessed their repositories and by this locked the files for reading, which would lead to an incorrect initialization.
            await JsonFileStorage.ClearCache().ConfigureAwait(false);
            await JsonFileStorage.GetAsync().ConfigureAwait(false);
            return !IsCorrupted;
        }

        public async Task<DataSyncMetadata> GetDataSyncMetadataAsync()
        {
            // With no record stored, callers get a fresh default instance, and an update then
            // writes that instance after the callback has changed it.
            var dataSyncMetadata = (await JsonFileStorage.GetAsync().ConfigureAwait(false)).SingleOrDefault();

            if (dataSyncMetadata == null)
            {
                dataSyncMetadata = new DataSyncMetadata();
            }

            return dataSyncMetadata;
        }

        public async Task<int> UpdateDataSyncMetadataAsync([NotNull] Action<DataSyncMetadata> update)
        {
            Guard.ArgumentNotNull(update, nameof(update));
            await asyncLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var dataSyncMetadata = await GetDataSyncMetadataAsync().ConfigureAwait(false);
                // The callback mutates the loaded instance in place; if it throws, nothing is
                // written and the finally block still releases the lock.
                update(dataSyncMetadata);
                await JsonFileStorage.SetAsync(dataSyncMetadata.AsList()).ConfigureAwait(false);
            }
            finally { asyncLock.Release(); }
            return 1;
        }

        public bool HasExistingFiles()
        {
            return JsonFileStorage.HasExistingFiles();
        }

        /// <summary>
        /// Only the disposing path releases the lock; with no finalizer in this class, the false
        /// branch does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                asyncLock?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
