/*
 * Wraps translated items as one display entry whose text is their translated texts joined by a
 * comma and a space, or wraps a single given text with an empty item list; ToString returns that
 * text.
 */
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

            // Example: items with texts A and B give "A, B"; an empty list gives an empty string.
            TranslatedText = string.Join(", ", items.Select(c => c.TranslatedText));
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
