/*
 * Keeps at most one user session in a JSON file storage created on first use. Every read goes
 * through the cached list. Updates and clears overwrite the whole stored list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Extensions;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    /// <summary>
    /// Keeps the session of the signed-in user, if any.
    /// </summary>
    public class UserSessionRepository : IUserSessionRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<UserSession> jsonFileStorage;
        /// <summary>
        /// Default factory arguments apply: unencrypted, with 30 days of backups.
        /// </summary>
        private IJsonFileStorage<UserSession> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<UserSession>());

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public UserSessionRepository(IJsonFileStorageFactory jsonFileStorageFactory)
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

        public async Task<UserSession> GetUserSessionAsync()
        {
            // SingleOrDefault gives null when no session is stored and throws if more than one is
            // stored.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false)).SingleOrDefault();
        }

        public async Task<int> UpdateUserSessionAsync(UserSession userSession)
        {
            Guard.ArgumentNotNull(userSession, nameof(userSession));

            // Replaces the whole stored list, so any earlier session is dropped; returns 1 in
            // every case.
            await JsonFileStorage.SetAsync(userSession.AsList()).ConfigureAwait(false);
            return 1;
        }

        public async Task<int> ClearUserSessionAsync()
        {
            // The count is read before clearing so the caller learns how many sessions were
            // removed. Saving the empty list still writes one empty batch file and backs up the
            // old one.
            int count = (await JsonFileStorage.GetAsync().ConfigureAwait(false)).Count;
            await JsonFileStorage.SetAsync(new List<UserSession>()).ConfigureAwait(false);
            return count;
        }

        public async Task<bool> UserSessionExistsAsync()
        {
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false)).Any();
        }
    }
}
