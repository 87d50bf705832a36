/*
 * Holds one DomainModelEnums record in a JSON file storage that the JsonFileStorage getter builds
 * on first use, unencrypted and with daysToKeepBackup at int.MaxValue. UpdateDomainModelEnumsAsync
 * overwrites the stored list with the record wrapped by AsList. GetDomainModelEnumsAsync reads
 * that list back and expects exactly one element. InitializeAsync clears the cache, reloads, and
 * returns true only when IsCorrupted is false.
 */
using System.Threading.Tasks;
using System.Linq;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Extensions;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    /// <summary>
    /// Repository for accessing enums.
    /// This is the same structure as fixed data repositories.
    /// </summary>
    public class EnumRepository : IEnumRepository
    {
        #region Fields

        private readonly IJsonFileStorageFactory jsonFileStorageFactory;

        #endregion Fields

        #region Properties
        
        private IJsonFileStorage<DomainModelEnums> jsonFileStorage;
        private IJsonFileStorage<DomainModelEnums> JsonFileStorage
        {
            get
            {
                // The storage is cached in the field on first access, and the factory runs again
                // only if the field is still null.
                return this.jsonFileStorage = this.jsonFileStorage
                   ?? this.jsonFileStorageFactory.CreateFileStorage<DomainModelEnums>(encryptionEnabled: false, daysToKeepBackup: int.MaxValue);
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
        public EnumRepository(IJsonFileStorageFactory jsonFileStorageFactory)
        {
            Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));

            this.jsonFileStorageFactory = jsonFileStorageFactory;
        }

        #endregion Constructors

        #region Methods

        /// <summary/>
        public async Task<bool> InitializeAsync()
        {
            await JsonFileStorage.ClearCache().ConfigureAwait(false);
            await JsonFileStorage.GetAsync().ConfigureAwait(false);

            // IsCorrupted is read after the reload finishes, so the returned value describes this
            // load.
            return !IsCorrupted;
        }

        /// <summary/>
        public async Task UpdateDomainModelEnumsAsync(DomainModelEnums domainModelEnums)
        {
            Guard.ArgumentNotNull(domainModelEnums, nameof(domainModelEnums));

                // The stored list is replaced as a whole rather than appended to, so it keeps
                // holding a single record.
                await JsonFileStorage.SetAsync(domainModelEnums.AsList()).ConfigureAwait(false);
        }

        /// <summary/>
        public async Task<DomainModelEnums> GetDomainModelEnumsAsync()
        {
            // Single throws InvalidOperationException if the list is empty or has more than one
            // element, for example when nothing was ever saved.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false)).Single();
        }

        #endregion Methods
    }
}
