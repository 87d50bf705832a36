/*
 * Lookup contract that TranslationProviderExtensions builds on. Lookups are synchronous, and
 * RefreshCacheAsync is the only asynchronous member.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Core.Contract.Providers
{
    /// <summary>Translations of the application and of the data store; a missing key gives "$key$".</summary>
    public interface ITranslationProvider
    {
        string GetApplicationTranslation(string key);

        string GetDataStoreTranslation(string key);

        /// <summary>
        /// Takes the prefix and the key apart, whereas GetDataStoreTranslation takes the joined
        /// key. For example, GetUnitTranslation passes "Unit-" + value, while
        /// GetUnitTranslationItem passes "Unit-" and value separately.
        /// </summary>
        TranslatedItem GetDataStoreTranslationItem(string prefix, string key);

        IList<TranslatedItem> GetApplicationTranslationItems(string prefix, IEnumerable<string> keys);

        IList<TranslatedItem> GetDataStoreTranslationItems(string prefix, IEnumerable<string> keys);

        TranslatedItemWithIcon GetDataStoreTranslationItemWithIcon(string prefix, string key);

        IList<TranslatedItemWithIcon> GetDataStoreTranslationItemsWithIcon(string prefix, IEnumerable<string> keys);

        Task RefreshCacheAsync();
    }
}
