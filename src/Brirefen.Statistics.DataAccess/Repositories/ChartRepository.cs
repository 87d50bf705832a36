/*
 * Stores charts by Identification in a key-value storage that a Lazy creates from the factory on
 * first use, with an in-memory dictionary in front of it. InitializeAsync prepares the storage,
 * empties the cache and treats an empty store as corrupted. Updates replace same-keyed charts in
 * both storage and cache, and lookups reach the storage only on a cache miss.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class ChartRepository : IChartRepository
    {
        private readonly Lazy<IKeyValueStorage<Chart>> keyValueStorage;
        private readonly IKeyValueStorageFactory keyValueStorageFactory;
        private readonly IDictionary<string, Chart> cache;

        public ChartRepository([NotNull] IKeyValueStorageFactory keyValueStorageFactory)
        {
            Guard.ArgumentNotNull(keyValueStorageFactory, nameof(keyValueStorageFactory));
            // The lambda reads the factory field assigned on the next line; this works because
            // Lazy runs it only on first Value access, after the constructor has finished.
            keyValueStorage = new Lazy<IKeyValueStorage<Chart>>(() => this.keyValueStorageFactory.CreateKeyValueStorage<Chart>());
            this.keyValueStorageFactory = keyValueStorageFactory;
            this.cache = new Dictionary<string, Chart>();
        }

        public bool IsCorrupted { get; private set; }

        public async Task<bool> InitializeAsync()
        {
            await keyValueStorage.Value.InitializeAsync().ConfigureAwait(false);
            int count = await keyValueStorage.Value.CountAsync().ConfigureAwait(false);

            cache.Clear();

            IsCorrupted = count == 0;
            return !IsCorrupted;
        }

        public bool Exists()
        {
            return keyValueStorageFactory.Exists<Chart>();
        }

        public async Task<int> UpdateChartsAsync([NotNull] IEnumerable<Chart> charts)
        {
            Guard.ArgumentNotNull(charts, nameof(charts));
            Dictionary<string, Chart> newCharts = charts.ToDictionary(x => x.Identification);

            IEnumerable<string> existingCharts = await keyValueStorage.Value.GetAllKeysAsync().ConfigureAwait(false);
            // Only keys present both in the store and in the new set are deleted, so stored charts
            // missing from the new set stay in place.
            List<string> chartsToRemove = existingCharts.Where(existingId => newCharts.ContainsKey(existingId)).ToList();

            await keyValueStorage.Value.DeleteValuesAsync(chartsToRemove).ConfigureAwait(false);
            await keyValueStorage.Value.InsertValuesAsync(newCharts).ConfigureAwait(false);

            foreach (string chart in chartsToRemove)
            {
                cache.Remove(chart);
            }
            foreach (KeyValuePair<string, Chart> chart in newCharts)
            {
                cache[chart.Key] = chart.Value;
            }

            return charts.Count();
        }

        public async Task<Chart> GetChartByStatisticIdentifierAsync([NotNull] string identifier)
        {
            Guard.ArgumentNotNullOrEmpty(identifier, nameof(identifier));

            if (!cache.ContainsKey(identifier))
            {
                // A key with no stored chart is cached with the storage's default result, so later
                // calls return it without another lookup until InitializeAsync clears the cache or
                // an update overwrites that entry.
                cache[identifier] = await keyValueStorage.Value.GetValueAsync(identifier).ConfigureAwait(false);
            }
            return cache[identifier];
        }
    }
}
