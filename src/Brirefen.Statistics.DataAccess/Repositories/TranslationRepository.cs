/*
 * Keeps the translation entries of every application and language in one unencrypted JSON file
 * storage. Reads filter the cached list in memory with ordinal, case-sensitive comparisons.
 * Updates rebuild the whole list and write it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
    public class TranslationRepository : ITranslationRepository
    {
        private readonly IJsonFileStorageFactory jsonFileStorageFactory;
        private IJsonFileStorage<TranslationEntry> jsonFileStorage;
        /// <summary>
        /// Created on first access; with int.MaxValue days, backup folders are never old enough to
        /// be pruned.
        /// </summary>
        private IJsonFileStorage<TranslationEntry> JsonFileStorage => jsonFileStorage ?? (jsonFileStorage = jsonFileStorageFactory.CreateFileStorage<TranslationEntry>(false, int.MaxValue));

        public bool IsCorrupted => JsonFileStorage.IsCorrupted;

        public TranslationRepository(IJsonFileStorageFactory jsonFileStorageFactory)
        {
            Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));
            this.jsonFileStorageFactory = jsonFileStorageFactory;
        }

        public async Task<bool> InitializeAsync()
        {
            // Clearing first makes GetAsync read the files again, so IsCorrupted reflects the
            // current disk state rather than an earlier load.
            await JsonFileStorage.ClearCache().ConfigureAwait(false);
            await JsonFileStorage.GetAsync().ConfigureAwait(false);
            return !IsCorrupted;
        }

        /// <summary>
        /// Creates or updates translations, one per application, key and language.
        /// </summary>
        public async Task<int> UpdateTranslationsAsync(IEnumerable<TranslationEntry> translations)
        {
            Guard.ArgumentNotNull(translations, nameof(translations));

            // Entries are matched on the triple of ApplicationId, Key and Language. Stored entries
            // whose triple occurs in the input are dropped and every input entry is appended, so
            // two input entries with the same triple are both kept.
            var updatedKeys = new HashSet<(string, string, string)>(translations.Select(d => (d.ApplicationId, d.Key, d.Language)));
            // ToList copies the filtered entries, so the cached list itself is not changed before
            // SetAsync replaces it.
            var newTranslations = (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                .Where(d => !updatedKeys.Contains((d.ApplicationId, d.Key, d.Language)))
                .ToList();
            newTranslations.AddRange(translations);

            await JsonFileStorage.SetAsync(newTranslations).ConfigureAwait(false);
            // Counts the input entries, whether they are new or replace stored ones, not the
            // entries stored.
            return translations.Count();
        }

        public async Task<IList<TranslationEntry>> GetAllTranslationsAsync()
        {
            return await JsonFileStorage.GetAsync().ConfigureAwait(false);
        }

        public async Task<IList<TranslationEntry>> GetAllTranslationsByLanguageAsync(string language)
        {
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                .Where(d => string.Equals(d.Language, language, StringComparison.Ordinal))
                .ToList();
        }

        public async Task<IList<string>> GetLanguagesAsync()
        {
            // Distinct uses default ordinal string equality, so languages that differ only in case
            // are listed separately.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                .Select(d => d.Language)
                .Distinct()
                .ToList();
        }

        public async Task<string> GetTranslationAsync(string applicationId, string key, string language)
        {
            // Returns the first match in stored order, or null when no entry matches.
            return (await JsonFileStorage.GetAsync().ConfigureAwait(false))
                .FirstOrDefault(d => string.Equals(d.ApplicationId, applicationId, StringComparison.Ordinal)
                                     && string.Equals(d.Key, key, StringComparison.Ordinal)
                                     && string.Equals(d.Language, language, StringComparison.Ordinal))
                ?.Translation;
        }
    }
}
