/*
 * Stores the unit names of each material state group as a UnitCollection in a key-value storage,
 * keyed by the group name. The storage is created and initialized on first use by
 * GetKeyValueStorageAsync, and every public method reaches it through that method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Contract.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    /// <summary>
    /// Keeps the units of the charts of each material state group, keyed by the group.
    /// </summary>
    public class UnitRepository : IUnitRepository
    {
        private readonly IKeyValueStorageFactory keyValueStorageFactory;
        private IKeyValueStorage<UnitCollection> keyValueStorage;

        public UnitRepository(IKeyValueStorageFactory keyValueStorageFactory)
        {
            Guard.ArgumentNotNull(keyValueStorageFactory, nameof(keyValueStorageFactory));
            this.keyValueStorageFactory = keyValueStorageFactory;
        }

        public async Task<bool> ContainsUnitsForMaterialStateGroupAsync(string materialStateGroup)
        {
            // A group counts as present when GetValueAsync gives a non-null collection; this call
            // also applies the empty-name guard.
            return await GetUnitsForMaterialStateGroup(materialStateGroup).ConfigureAwait(false) != null;
        }

        public async Task AddUnitsForMaterialStateGroup(string materialStateGroup, IEnumerable<string> units)
        {
            Guard.ArgumentNotNull(units, nameof(units));
            var storage = await GetKeyValueStorageAsync().ConfigureAwait(false);
            await storage.InsertValueAsync(materialStateGroup, new UnitCollection(units)).ConfigureAwait(false);
        }

        public async Task<IEnumerable<string>> GetUnitsForMaterialStateGroup(string materialStateGroup)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateGroup, nameof(materialStateGroup));
            var storage = await GetKeyValueStorageAsync().ConfigureAwait(false);
            // The stored UnitCollection is returned as the IEnumerable<string> itself.
            return await storage.GetValueAsync(materialStateGroup).ConfigureAwait(false);
        }

        public async Task RemoveUnitsForMaterialStateGroup(string materialStateGroup)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateGroup, nameof(materialStateGroup));
            var storage = await GetKeyValueStorageAsync().ConfigureAwait(false);
            await storage.DeleteValueAsync(materialStateGroup).ConfigureAwait(false);
        }

        /// <summary>
        /// The result of InitializeAsync is ignored. The field is set only after initialization
        /// completes, so later calls reuse the storage without initializing it again.
        /// </summary>
        private async Task<IKeyValueStorage<UnitCollection>> GetKeyValueStorageAsync()
        {
            if (keyValueStorage == null)
            {
                var storage = keyValueStorageFactory.CreateKeyValueStorage<UnitCollection>();
                await storage.InitializeAsync().ConfigureAwait(false);
                keyValueStorage = storage;
            }
            return keyValueStorage;
        }
    }
}
