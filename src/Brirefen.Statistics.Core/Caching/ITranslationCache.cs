/*
 * Declares a cache that is filled per language and then read by application id and key.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Caching
{
    public interface ITranslationCache
    {
        Task RefreshCacheAsync(string language);

        string GetTranslation(string applicationId, string key);
    }
}
