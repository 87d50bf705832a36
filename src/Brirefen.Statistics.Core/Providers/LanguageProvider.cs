/*
 * Builds the application's list of languages. It loads the raw language entries from the
 * translation repository and has the translation provider turn them into translated items under
 * the "Language_" key prefix. The items come back sorted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    public class LanguageProvider : ILanguageProvider
    {
        private readonly ITranslationRepository translationRepository;
        private readonly ITranslationProvider translationProvider;

        public LanguageProvider(ITranslationRepository translationRepository, ITranslationProvider translationProvider)
        {
            Guard.ArgumentNotNull(translationRepository, nameof(translationRepository));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));

            this.translationRepository = translationRepository;
            this.translationProvider = translationProvider;
        }

        /// <inheritdoc />
        public async Task<IList<TranslatedItem>> GetLanguagesAsync()
        {
            var languages = await translationRepository.GetLanguagesAsync().ConfigureAwait(false);

            // The sort key is OriginalText, not the translated text. ToList runs the sort and
            // returns the items as a concrete list.
            return translationProvider.GetApplicationTranslationItems("Language_", languages).OrderBy(c => c.OriginalText).ToList();
        }
    }
}
