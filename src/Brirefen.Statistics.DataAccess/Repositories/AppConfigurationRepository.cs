/*
 * Persists a single AppConfiguration record through a JSON file storage that the factory creates
 * on first use. InitializeAsync clears the storage cache and forces a fresh read, which sets the
 * storage's corruption state, so IsCorrupted is meaningful only after it has run. Reads return the
 * stored record, or a new default one when nothing is stored. Updates hand the storage a one-item
 * list.
 */
using System;
using Brirefen.Statistics.DataAccess.Contract;
using System.Diagnostics.CodeAnalysis;
using Brirefen.Statistics.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class AppConfigurationRepository : IAppConfigurationRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<AppConfiguration> jsonFileStorage;

        /// <summary>
        /// Created on first access, so constructing the repository touches no file; every member
        /// below goes through this property.
        /// </summary>
        private IJsonFileStorage<AppConfiguration> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<AppConfiguration>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public AppConfigurationRepository([NotNull] IJsonFileStorageFactory jsonFileStorageFactory)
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

        public async Task UpdateAppConfigurationAsync([NotNull] AppConfiguration appConfiguration)
        {
            Guard.ArgumentNotNull(appConfiguration, nameof(appConfiguration));

            await JsonFileStorage.SetAsync(new List<AppConfiguration>() { appConfiguration }).ConfigureAwait(false);
        }

        public async Task<AppConfiguration> GetApplicationConfigurationAsync()
        {
            // SingleOrDefault throws if the storage holds more than one record, so the file is
            // expected to contain at most one.
            var appConfiguration = (await JsonFileStorage.GetAsync().ConfigureAwait(false)).SingleOrDefault();

            if (appConfiguration == null)
            {
                appConfiguration = new AppConfiguration();
            }

            return appConfiguration;
        }
    }
}
