/*
 * Keeps Document records in a JSON file storage. Updates drop the stored entries matched by the
 * incoming documents, append the incoming ones and write the whole list back. Lookups filter by
 * key and language and take the newest LastUpdate. Obsolete documents are the stored ones outside
 * the latest-by-key set, and deletions rewrite the list without the given entries. Every method
 * goes through the JsonFileStorage getter, so the storage is built on first use rather than in the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Extensions;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    /// <summary>
    /// Repository for accessing fixed <see cref="Document"/>
    /// </summary>
    public class DocumentRepository : IDocumentRepository
    {
        #region Fields

        /// <summary>
        /// Read only by the JsonFileStorage getter, which uses it to build the storage.
        /// </summary>
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;

        #endregion Fields

        #region Properties

        private IJsonFileStorage<Document> jsonFileStorage;
        private IJsonFileStorage<Document> JsonFileStorage
        {
            get
            {
                // The factory runs only while the field is null, and later calls reuse that
                // instance. Encryption is off, and daysToKeepBackup is int.MaxValue, the largest
                // value an int can hold.
                return this.jsonFileStorage = this.jsonFileStorage
                   ?? this.jsonFileStorageFactory.CreateFileStorage<Document>(encryptionEnabled: false, daysToKeepBackup: int.MaxValue);
            }
        }
        /// <summary/>
        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="jsonFileStorageFactory"></param>
        public DocumentRepository(IJsonFileStorageFactory jsonFileStorageFactory)
        {
            Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));

            this.jsonFileStorageFactory = jsonFileStorageFactory;
        }

        #endregion Constructors

        #region Methods

        /// <summary/>
        public async Task<bool> InitializeAsync()
        {
            // The cache is cleared before the read, and IsCorrupted is checked only after GetAsync
            // completes, so the result reflects this load.
            await JsonFileStorage.ClearCache().ConfigureAwait(false);
            await JsonFileStorage.GetAsync().ConfigureAwait(false);

            return !IsCorrupted;
        }

        /// <summary/>
        public async Task<int> UpdateDocumentsAsync(ICollection<Document> documents)
        {
            Guard.ArgumentNotNull(documents, nameof(documents));

            // An empty collection skips both the read and the write, and 0 is returned.
            if (documents.Any())
            {
                // Remove documents with the same version.
                var filteredDocuments = (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                    .Where(doc => !documents.Any(doc))
                    .ToList();

                // Add the new/updated documents.
                filteredDocuments.AddRange(documents);

                await JsonFileStorage.SetAsync(filteredDocuments).ConfigureAwait(false);
            }

            // Returns the size of the incoming collection, not of the stored list. With 3 stored,
            // 2 passed and 1 stored entry matched, 2 + 2 = 4 are written and 2 is returned.
            return documents.Count;
        }

        /// <summary/>
        public async Task<Document> GetLatestDocument(string key, string language)
        {
            // Get the latest version.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                .Where(d => string.Equals(d.Key, key) && string.Equals(d.Language, language))
                .OrderByDescending(d => d.LastUpdate).FirstOrDefault();
        }

        /// <summary/>
        public async Task<ICollection<Document>> GetObsoleteDocuments()
        {
            // Get all documents.
            var docs = await JsonFileStorage.GetAsync().ConfigureAwait(false);

            // Get only the latest version of the documents.
            var latestDocs = docs.GetLatestVersionByKey()
                .ToList();

            // Subtract all latest docs from all docs to get the obsolete docs.
            return docs
                .Except(latestDocs)
                .ToList();
        }

        /// <summary/>
        public async Task DeleteDocuments(ICollection<Document> documents)
        {
            // Except removes stored entries equal to any in documents and also collapses
            // duplicates in the stored list. A null documents argument makes Except throw
            // ArgumentNullException.
            var filteredDocuments = (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                    .Except(documents)
                    .ToList();

            // The whole remaining list is written back, even when nothing was removed.
            await JsonFileStorage.SetAsync(filteredDocuments).ConfigureAwait(false);
        }

        #endregion Methods
    }
}
