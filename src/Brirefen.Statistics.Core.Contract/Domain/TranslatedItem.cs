/*
 * Pairs a key with its translation and compares by value over both texts; TranslatedItemWithIcon
 * adds an icon key.
 */
namespace Brirefen.Statistics.Core.Contract.Domain
{
    /// <summary>A key (original text) with its translation; equal when both texts are equal.</summary>
    public class TranslatedItem
    {
        public TranslatedItem(string originalText, string translatedText)
        {
            OriginalText = originalText;
            TranslatedText = translatedText;
        }

        public string OriginalText { get; }

        public string TranslatedText { get; }

        public override bool Equals(object obj)
        {
            // Ordinal comparison is case-sensitive, so ("a", "A") and ("a", "a") are not equal.
            // Two null texts count as equal.
            return obj is TranslatedItem other
                   && string.Equals(OriginalText, other.OriginalText, System.StringComparison.Ordinal)
                   && string.Equals(TranslatedText, other.TranslatedText, System.StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // A null text counts as 0 in the hash. Equal items always hash alike, and ("x", "y")
            // and ("y", "x") also share a hash although they are not equal.
            return (OriginalText?.GetHashCode() ?? 0) ^ (TranslatedText?.GetHashCode() ?? 0);
        }
    }

    /// <summary>
    /// Inherits Equals and GetHashCode, so IconKey is ignored: an item with an icon equals a plain
    /// item with the same two texts.
    /// </summary>
    public class TranslatedItemWithIcon : TranslatedItem
    {
        public TranslatedItemWithIcon(string originalText, string translatedText, string iconKey)
            : base(originalText, translatedText)
        {
            IconKey = iconKey;
        }

        public string IconKey { get; }
    }
}
