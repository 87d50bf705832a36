/*
 * Keeps one language's translations in memory as a map from application id to a key-to-text map.
 * RefreshCacheAsync fills the map from the repository, and GetTranslation reads it. Both methods
 * take the same lock, so a reader sees the map either before or after a rebuild. Until the first
 * refresh, every lookup returns the placeholder form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Caching
{
    public class TranslationCache : ITranslationCache
    {
        private readonly ITranslationRepository translationRepository;
        private readonly object lockObject = new object();
        private readonly IDictionary<string, IDictionary<string, string>> translationMapping = new Dictionary<string, IDictionary<string, string>>();

        public TranslationCache(ITranslationRepository translationRepository)
        {
            Guard.ArgumentNotNull(translationRepository, nameof(translationRepository));
            this.translationRepository = translationRepository;
        }

        public string GetTranslation(string applicationId, string key)
        {
            Guard.ArgumentNotNullOrEmpty(applicationId, nameof(applicationId));
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            lock (lockObject)
            {
                if (translationMapping.TryGetValue(applicationId, out var translations) && translations.TryGetValue(key, out var translation))
                {
                    return translation;
                }
            }

            // A missing application id or key yields "$key$" instead of throwing; for example, key
            // "Chart_Provisional" gives "$Chart_Provisional$".
            return "$" + key + "$";
        }

        public async Task RefreshCacheAsync(string language)
        {
            // The repository is awaited before the lock is taken, because await is not allowed
            // inside a lock, and readers stay unblocked during the fetch.
            var translationEntries = await translationRepository.GetAllTranslationsByLanguageAsync(language).ConfigureAwait(false);

            lock (lockObject)
            {
                translationMapping.Clear();

                foreach (var translationEntry in translationEntries)
                {
                    if (!translationMapping.ContainsKey(translationEntry.ApplicationId))
                    {
                        translationMapping.Add(translationEntry.ApplicationId, new Dictionary<string, string>());
                    }

                    // A key repeated under the same application id makes Dictionary.Add throw
                    // ArgumentException, which propagates out of RefreshCacheAsync.
                    translationMapping[translationEntry.ApplicationId].Add(translationEntry.Key, translationEntry.Translation);
                }
            }
        }
    }
}
