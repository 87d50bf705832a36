/*
 * Keeps dimension definition entries, each with an inclusive range from YarnNumberFromNe to
 * YarnNumberToNe, in a lazily created JSON file storage. InitializeAsync clears the storage cache
 * and rereads the file to set IsCorrupted. Updates write the whole supplied list, and
 * GetDimensionDefinitionByValueAsync returns the definition whose range contains the given value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class DimensionDefinitionRepository : IDimensionDefinitionRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<DimensionDefinitionEntry> jsonFileStorage;
        private IJsonFileStorage<DimensionDefinitionEntry> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<DimensionDefinitionEntry>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public DimensionDefinitionRepository([NotNull] IJsonFileStorageFactory jsonFileStorageFactory)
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

        public async Task<int> UpdateDimensionDefinitionsAsync([NotNull] IEnumerable<DimensionDefinitionEntry> dimensionDefinitionEntries)
        {
            Guard.ArgumentNotNull(dimensionDefinitionEntries, nameof(dimensionDefinitionEntries));
            await JsonFileStorage.SetAsync(dimensionDefinitionEntries.ToList()).ConfigureAwait(false);
            // The count comes from enumerating the input a second time, after it has been copied
            // into a list.
            return dimensionDefinitionEntries.Count();
        }

        public async Task<string> GetDimensionDefinitionByValueAsync(double numberEnglishValue)
        {
            // Both bounds are inclusive: with entries 10–20 and 21–30, a value of 20 picks the
            // first. If ranges overlap so that two entries contain the value, such as 10–20 and
            // 20–30 for 20, SingleOrDefault throws; a value in no range returns null.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                   .SingleOrDefault(d => d.YarnNumberFromNe <= numberEnglishValue && d.YarnNumberToNe >= numberEnglishValue)?.DimensionDefinition;
        }
    }
}
