/*
 * Stores number formats keyed by product, characteristic and unit in a lazily created JSON file
 * storage and answers lookups over that list. InitializeAsync clears the storage cache and rereads
 * the file to determine IsCorrupted. UpdateCharacteristicUnitFormatsAsync writes the whole
 * supplied set at once. GetNumberFormatAsync and GetUnitsAsync each load the stored list and
 * filter it in memory with case-sensitive ordinal comparisons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class CharacteristicUnitFormatRepository : ICharacteristicUnitFormatRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<CharacteristicUnitFormat> jsonFileStorage;
        private IJsonFileStorage<CharacteristicUnitFormat> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<CharacteristicUnitFormat>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public CharacteristicUnitFormatRepository([NotNull] IJsonFileStorageFactory jsonFileStorageFactory)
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

        public async Task<int> UpdateCharacteristicUnitFormatsAsync([NotNull] IEnumerable<CharacteristicUnitFormat> characteristicUnitFormats)
        {
            Guard.ArgumentNotNull(characteristicUnitFormats, nameof(characteristicUnitFormats));
            // The full list is handed to SetAsync in one call; the returned count comes from
            // enumerating the input again.
            await JsonFileStorage.SetAsync(characteristicUnitFormats.ToList()).ConfigureAwait(false);
            return characteristicUnitFormats.Count();
        }

        public async Task<string> GetNumberFormatAsync([NotNull] string brirefenProduct, [NotNull] string characteristic,
                                                        [NotNull] string unit)
        {
            Guard.ArgumentNotNullOrEmpty(brirefenProduct, nameof(brirefenProduct));
            Guard.ArgumentNotNullOrEmpty(characteristic, nameof(characteristic));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            // All three fields must match exactly, so "kg" and "KG" are different units; when
            // several entries match, the first in stored order wins, and no match gives null
            // rather than throwing.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                   .Where(d => string.Equals(d.BrirefenProduct, brirefenProduct, StringComparison.Ordinal))
                   .Where(d => string.Equals(d.BrirefenProductCharacteristic, characteristic, StringComparison.Ordinal))
                   .Where(d => string.Equals(d.Unit, unit, StringComparison.Ordinal))
                   .FirstOrDefault()?.NumberFormat;
        }

        /// <summary>
        /// Unlike GetNumberFormatAsync, these parameters carry no NotNull attribute, but the guards
        /// still reject null or empty strings.
        /// </summary>
        public async Task<IList<string>> GetUnitsAsync(string brirefenProduct, string characteristic)
        {
            Guard.ArgumentNotNullOrEmpty(brirefenProduct, nameof(brirefenProduct));
            Guard.ArgumentNotNullOrEmpty(characteristic, nameof(characteristic));

            // Distinct drops repeated units, so matching entries with units kg, g, kg give two
            // units; an unknown product or characteristic yields an empty list.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                   .Where(d => string.Equals(d.BrirefenProduct, brirefenProduct, StringComparison.Ordinal))
                   .Where(d => string.Equals(d.BrirefenProductCharacteristic, characteristic, StringComparison.Ordinal))
                   .Select(d => d.Unit).Distinct().ToList();
        }
    }
}
