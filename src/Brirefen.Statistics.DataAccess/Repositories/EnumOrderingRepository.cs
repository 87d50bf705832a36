/*
 * Stores a single DomainModelEnumOrdering in a JSON file storage that is created on first use,
 * with encryption off and daysToKeepBackup set to int.MaxValue. Updates replace the stored list
 * with the one record wrapped by AsList, and reads expect exactly one stored element.
 * InitializeAsync clears the storage cache, reloads it, and reports whether the data loaded
 * without corruption.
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
    public class EnumOrderingRepository : IEnumOrderingRepository
    {
        #region Fields

        private readonly IJsonFileStorageFactory jsonFileStorageFactory;

        #endregion Fields

        #region Properties

        private IJsonFileStorage<DomainModelEnumOrdering> jsonFileStorage;
        private IJsonFileStorage<DomainModelEnumOrdering> JsonFileStorage
        {
            get
            {
                // The assignment inside the return keeps the created storage, so the factory is
                // called only while the field is still null.
                return this.jsonFileStorage = this.jsonFileStorage
                   ?? this.jsonFileStorageFactory.CreateFileStorage<DomainModelEnumOrdering>(encryptionEnabled: false, daysToKeepBackup: int.MaxValue);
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
        public EnumOrderingRepository(IJsonFileStorageFactory jsonFileStorageFactory)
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

            return !IsCorrupted;
        }

        /// <summary/>
        public async Task UpdateDomainModelEnumOrderingAsync(DomainModelEnumOrdering domainModelEnumOrdering)
        {
            // A null ordering is rejected here, before anything is written.
            Guard.ArgumentNotNull(domainModelEnumOrdering, nameof(domainModelEnumOrdering));

                // SetAsync receives the whole list, so the new ordering takes the place of
                // whatever was stored before.
                await JsonFileStorage.SetAsync(domainModelEnumOrdering.AsList()).ConfigureAwait(false);
        }

        /// <summary/>
        public async Task<DomainModelEnumOrdering> GetDomainModelEnumOrderingAsync()
        {
            // Single throws InvalidOperationException when the storage holds no record or more
            // than one, so this fails until an ordering has been saved.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false)).Single();
        }

        #endregion Methods
    }
}
