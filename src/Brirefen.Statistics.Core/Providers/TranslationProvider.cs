/*
 * Looks up translated text in a shared translation cache, using either the application id or the
 * data-store id from settings as the scope, and reloads that cache in one chosen language. The
 * lookups build on each other: list methods call the item method once per key, and the item method
 * joins prefix and key before calling the plain lookup. RefreshCacheAsync picks the language in
 * order: the signed-in user's saved language, then the current culture's two-letter language if
 * the repository lists it, then the default language from settings.
 */
namespace Brirefen.Statistics.Core.Providers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Caching;
    using Contract.Domain;
    using Contract.Providers;
    using Contract.Required;
    using Contract.Services;
    using Contract.Settings;
    using DataAccess.Contract;
    using Helpers;
    using Chart = Chart.Contract;

    public class TranslationProvider : ITranslationProvider, Chart.Required.IChartTranslationProvider
    {
        private readonly IUserSessionService userSessionService;
        private readonly IUserSettingsRepository userSettingsRepository;
        private readonly ITranslationRepository translationRepository;

        private readonly ITranslationCache translationCache;
        private readonly IApplicationSettings settings;
        private readonly ILocalizer localizer;

        public TranslationProvider(IUserSessionService userSessionService, IUserSettingsRepository userSettingsRepository, ITranslationRepository translationRepository, ITranslationCache translationCache, IApplicationSettings settings, ILocalizer localizer)
        {
            Guard.ArgumentNotNull(translationRepository, nameof(translationRepository));
            Guard.ArgumentNotNull(translationCache, nameof(translationCache));
            Guard.ArgumentNotNull(settings, nameof(settings));
            Guard.ArgumentNotNull(localizer, nameof(localizer));

            this.translationCache = translationCache;
            this.settings = settings;
            this.localizer = localizer;
            this.translationRepository = translationRepository;
            this.userSettingsRepository = userSettingsRepository;
            this.userSessionService = userSessionService;
        }

        public string GetApplicationTranslation(string key)
        {
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            // The cache is queried with settings.ApplicationId as the scope; the data-store
            // methods pass settings.DataStoreId instead.
            return translationCache.GetTranslation(settings.ApplicationId, key);
        }

        public string GetDataStoreTranslation(string key)
        {
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            return translationCache.GetTranslation(settings.DataStoreId, key);
        }

        public TranslatedItem GetApplicationTranslationItem(string prefix, string key)
        {
            Guard.ArgumentNotNullOrEmpty(prefix, nameof(prefix));
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            // The cache is asked for the joined key, but the item keeps only the bare key; for
            // example, prefix "Unit." and key "Kg" look up "Unit.Kg" and return an item keyed
            // "Kg".
            var text = this.GetApplicationTranslation(prefix + key);
            return new TranslatedItem(key, text);
        }

        public TranslatedItem GetDataStoreTranslationItem(string prefix, string key)
        {
            Guard.ArgumentNotNullOrEmpty(prefix, nameof(prefix));
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            var text = this.GetDataStoreTranslation(prefix + key);
            return new TranslatedItem(key, text);
        }

        public IList<TranslatedItem> GetApplicationTranslationItems(string prefix, IEnumerable<string> keys)
        {
            Guard.ArgumentNotNullOrEmpty(prefix, nameof(prefix));
            Guard.ArgumentNotNull(keys, nameof(keys));

            var list = new List<TranslatedItem>();

            // Each key goes through GetApplicationTranslationItem and its guard, so a null or
            // empty key in the sequence fails there. Results keep input order and duplicates.
            foreach (var key in keys)
            {
                var item = this.GetApplicationTranslationItem(prefix, key);
                list.Add(item);
            }
            return list;
        }

        public IList<TranslatedItem> GetDataStoreTranslationItems(string prefix, IEnumerable<string> keys)
        {
            Guard.ArgumentNotNullOrEmpty(prefix, nameof(prefix));
            Guard.ArgumentNotNull(keys, nameof(keys));

            var list = new List<TranslatedItem>();

            foreach (var key in keys)
            {
                var item = this.GetDataStoreTranslationItem(prefix, key);
                list.Add(item);
            }
            return list;
        }

        public IList<TranslatedItemWithIcon> GetDataStoreTranslationItemsWithIcon(string prefix, IEnumerable<string> keys)
        {
            Guard.ArgumentNotNullOrEmpty(prefix, nameof(prefix));
            Guard.ArgumentNotNull(keys, nameof(keys));

            var list = new List<TranslatedItemWithIcon>();

            foreach (var key in keys)
            {
                var item = this.GetDataStoreTranslationItemWithIcon(prefix, key);
                list.Add(item);
            }
            return list;
        }

        public TranslatedItemWithIcon GetDataStoreTranslationItemWithIcon(string prefix, string key)
        {
            Guard.ArgumentNotNullOrEmpty(prefix, nameof(prefix));
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            var translationKey = prefix + key;
            // The icon key is the same joined string as the translation key, while the returned
            // item's key is the bare key.
            var iconKey = prefix + key;

            var translationValue = this.GetDataStoreTranslation(translationKey);
            return new TranslatedItemWithIcon(key, translationValue, iconKey);
        }

        public async Task RefreshCacheAsync()
        {
            // A signed-in user with a stored language loads that language directly; an empty
            // language, or no signed-in user, falls back to the culture-based choice.
            if (await userSessionService.IsSignedInAsync().ConfigureAwait(false))
            {
                var userId = await userSessionService.GetUserIdAsync().ConfigureAwait(false);
                // This local shadows the settings field, so settings.Language below is the user's
                // setting, not the application's.
                var settings = await userSettingsRepository.GetUserSettingsAsync(userId).ConfigureAwait(false);

                if (string.IsNullOrEmpty(settings.Language))
                {
                    await this.RefreshCacheUsingSystemLanguageAsync().ConfigureAwait(false);
                }
                else
                {
                    await translationCache.RefreshCacheAsync(settings.Language).ConfigureAwait(false);
                }
            }
            else
            {
                await this.RefreshCacheUsingSystemLanguageAsync().ConfigureAwait(false);
            }
        }

        public string GetTranslation(string key)
        {
            // A null or empty key is returned unchanged instead of reaching the guard in
            // GetDataStoreTranslation.
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            return this.GetDataStoreTranslation(key);
        }

        public async Task<string> GetBestMatchingLanguageFromCurrentCultureAsync()
        {
            var currentCulture = this.localizer.GetCurrentCulture();
            var languageName = currentCulture.TwoLetterISOLanguageName;

            // string.Equals here is ordinal and case-sensitive, so "EN" in the repository does not
            // match a culture's "en". With no match, the default language from settings is used.
            var matchedLanguage = (await this.translationRepository.GetLanguagesAsync().ConfigureAwait(false)).FirstOrDefault(l => string.Equals(l, languageName));

            return matchedLanguage ?? this.settings.DefaultLanguage;
        }

        /// <summary>
        /// Shared fallback for both branches of RefreshCacheAsync that have no user language.
        /// </summary>
        private async Task RefreshCacheUsingSystemLanguageAsync()
        {
            var language = await this.GetBestMatchingLanguageFromCurrentCultureAsync().ConfigureAwait(false);
            await translationCache.RefreshCacheAsync(language).ConfigureAwait(false);
        }
    }
}
