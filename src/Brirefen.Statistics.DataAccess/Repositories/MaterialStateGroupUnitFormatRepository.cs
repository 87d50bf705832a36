/*
 * Looks up number formats for material state group and unit pairs kept in JSON file storage. The
 * storage is created through the factory on first use and then reused. InitializeAsync clears the
 * storage cache and reads it again, returning whether the data came back uncorrupted. Updates pass
 * the whole list to the storage, and lookups read it back and take the first entry that matches
 * both keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class MaterialStateGroupUnitFormatRepository : IMaterialStateGroupUnitFormatRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<MaterialStateGroupUnitFormat> jsonFileStorage;

        /// <summary>
        /// The factory is called only while the field is null, so later reads reuse the same
        /// storage instance.
        /// </summary>
        private IJsonFileStorage<MaterialStateGroupUnitFormat> JsonFileStorage => jsonFileStorage
                                                                                  ?? (jsonFileStorage =
                                                                                          jsonFileStorageFactory
                                                                                              .CreateFileStorage<
                                                                                                  MaterialStateGroupUnitFormat
                                                                                              >(false, int.MaxValue));

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public MaterialStateGroupUnitFormatRepository(IJsonFileStorageFactory jsonFileStorageFactory)
        {
            Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));

            this.jsonFileStorageFactory = jsonFileStorageFactory;
        }

        public async Task<bool> InitializeAsync()
        {
            // The cache is cleared before the read, so the result and IsCorrupted come from this
            // load.
            await JsonFileStorage.ClearCache().ConfigureAwait(false);
            await JsonFileStorage.GetAsync().ConfigureAwait(false);
            return !IsCorrupted;
        }

        public async Task<int> UpdateMaterialStateGroupUnitFormatsAsync(IEnumerable<MaterialStateGroupUnitFormat> materialStateGroupUnitFormats)
        {
            Guard.ArgumentNotNull(materialStateGroupUnitFormats, nameof(materialStateGroupUnitFormats));

            await JsonFileStorage.SetAsync(materialStateGroupUnitFormats.ToList()).ConfigureAwait(false);
            // The count is taken from the input sequence, so passing three formats returns 3.
            return materialStateGroupUnitFormats.Count();
        }

        public async Task<string> GetNumberFormatAsync(string materialStateGroup, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateGroup, nameof(materialStateGroup));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            var formats = await JsonFileStorage.GetAsync().ConfigureAwait(false);
            // string.Equals on two strings compares ordinally and case-sensitively, so "kg" does
            // not match "KG".
            var format = formats.Where(d => string.Equals(d.MaterialStateGroup, materialStateGroup))
                .FirstOrDefault(d => string.Equals(d.Unit, unit));
            // Null when no entry matches both the group and the unit.
            return format?.NumberFormat;
        }
    }
}
