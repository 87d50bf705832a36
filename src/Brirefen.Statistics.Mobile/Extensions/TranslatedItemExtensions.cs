/*
 * Builds the bracketed display form of a unit.
 */
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class TranslatedItemExtensions
    {
        public static TranslatedItem ToUnitTanslatedItem(this TranslatedItem unit)
        {
            // A unit equal to default(TranslatedItem) gives null, so callers can pass a missing
            // unit.
            if (unit == default(TranslatedItem))
            {
                return null;
            }
            // OriginalText stays unchanged as the lookup key, and only the translated text shown
            // to the user gets brackets.
            return new TranslatedItem(unit.OriginalText, unit.TranslatedText.ToUnitLabel());
        }
    }
}
