/*
 * Contract for TranslationEntry storage: bulk update, listing all entries or those of one
 * language, the list of available languages, and a single translation looked up by application id,
 * key and language.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.ServicesApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface ITranslationRepository : IRepository
    {
        Task<int> UpdateTranslationsAsync(IEnumerable<TranslationEntry> translations);

        Task<IList<TranslationEntry>> GetAllTranslationsAsync();

        Task<IList<TranslationEntry>> GetAllTranslationsByLanguageAsync(string language);

        Task<IList<string>> GetLanguagesAsync();

        Task<string> GetTranslationAsync(string applicationId, string key, string language);
    }
}
