using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class MergedTranslatedItemWithIconViewModel
    {
        public string TranslatedText { get; }
        public IList<TranslatedItemWithIcon> Items { get; }

        public MergedTranslatedItemWithIconViewModel(IList<TranslatedItemWithIcon> items)
        {
            Guard.ArgumentNotNull(items, nameof(items));

            IEnumerable<string> result = items.Select(c => c.TranslatedText);
            var text = string.Join(", ", result);

            TranslatedText = text;
            Items = items;
        }

        public MergedTranslatedItemWithIconViewModel(string translatedText)
        {
            TranslatedText = translatedText;
            Items = new List<TranslatedItemWithIcon>();
        }

        public override string ToString()
        {
            return TranslatedText;
        }
    }
}
