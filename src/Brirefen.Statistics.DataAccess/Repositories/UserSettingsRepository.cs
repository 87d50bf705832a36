/*
 * Keeps one UserSettings entry per UserId in a JSON file storage created on first use. A null
 * UserId marks the temporary settings. Lookups return the stored entry or a new unsaved one.
 * Updates replace the entry with the same UserId and write the whole list back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    /// <summary>
    /// Keeps the settings of each user; the settings without a user are the temporary ones used before sign-in.
    /// </summary>
    public class UserSettingsRepository : IUserSettingsRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<UserSettings> jsonFileStorage;
        private IJsonFileStorage<UserSettings> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<UserSettings>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public UserSettingsRepository(IJsonFileStorageFactory jsonFileStorageFactory)
        {
            Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));
            this.jsonFileStorageFactory = jsonFileStorageFactory;
        }

        public async Task<bool> InitializeAsync()
        {
            // Clearing first forces a fresh read, so IsCorrupted reflects the files as they are
            // now.
            await JsonFileStorage.ClearCache().ConfigureAwait(false);
            await JsonFileStorage.GetAsync().ConfigureAwait(false);
            return !IsCorrupted;
        }

        public Task<UserSettings> GetUserSettingsAsync(string userId)
        {
            // Rejecting null and empty ids keeps this path from reaching the temporary null-id
            // entry.
            Guard.ArgumentNotNullOrEmpty(userId, nameof(userId));
            return GetOrCreateUserSettingsAsync(userId);
        }

        public async Task<int> UpdateUserSettingsAsync(UserSettings userSettings)
        {
            Guard.ArgumentNotNull(userSettings, nameof(userSettings));

            // Drops every stored entry with the same UserId (compared ordinally, with two nulls
            // equal, so temporary settings are replaced too) and then appends. This keeps at most
            // one entry per UserId, which the SingleOrDefault lookup needs in order not to throw.
            var allUserSettings = (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                .Where(d => !string.Equals(d.UserId, userSettings.UserId, StringComparison.Ordinal))
                .ToList();
            allUserSettings.Add(userSettings);

            await JsonFileStorage.SetAsync(allUserSettings).ConfigureAwait(false);
            return 1;
        }

        public Task<UserSettings> CreateTempUserSettingsAsync()
        {
            // A null id selects the temporary settings entry, if one was saved.
            return GetOrCreateUserSettingsAsync(null);
        }

        private async Task<UserSettings> GetOrCreateUserSettingsAsync(string userId)
        {
            // A missing entry yields a new UserSettings carrying only the id, which is not stored
            // until UpdateUserSettingsAsync is called with it.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                       .SingleOrDefault(d => string.Equals(d.UserId, userId, StringComparison.Ordinal))
                   ?? new UserSettings { UserId = userId };
        }
    }
}
