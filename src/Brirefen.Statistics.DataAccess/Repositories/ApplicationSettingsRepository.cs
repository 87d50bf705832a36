/*
 * Keeps the ApplicationSettings as a one-element collection in a JSON file storage that is built
 * lazily from the factory. InitializeAsync empties the storage cache and rereads the file, so
 * IsCorrupted reflects what is on disk. GetApplicationSettingsAsync falls back to a fresh
 * ApplicationSettings when nothing is stored, and UpdateApplicationSettingsAsync writes the given
 * settings as the storage's content.
 */
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.DataAccess.Contract;
using System.Diagnostics.CodeAnalysis;
using Brirefen.Statistics.DataAccess.Extensions;
using Brirefen.Statistics.Helpers;
using System.Linq;
using System.Threading.Tasks;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class ApplicationSettingsRepository : IApplicationSettingsRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<ApplicationSettings> jsonFileStorage;
        private IJsonFileStorage<ApplicationSettings> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<ApplicationSettings>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public ApplicationSettingsRepository([NotNull] IJsonFileStorageFactory jsonFileStorageFactory)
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

        public async Task<ApplicationSettings> GetApplicationSettingsAsync()
        {
            // An empty storage yields null here and a default instance below; two or more stored
            // entries make SingleOrDefault throw.
            var appSettings = (await JsonFileStorage.GetAsync().ConfigureAwait(false)).SingleOrDefault();

            if (appSettings == null)
            {
                appSettings = new ApplicationSettings();
            }

            return appSettings;
        }

        public async Task<int> UpdateApplicationSettingsAsync([NotNull] ApplicationSettings applicationSettings)
        {
            Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));

            // AsList wraps the single settings object for the list-based SetAsync.
            await JsonFileStorage.SetAsync(applicationSettings.AsList()).ConfigureAwait(false);
            // The returned count is fixed at 1, the number of records written.
            return 1;
        }
    }
}
