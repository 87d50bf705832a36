/*
 * Bindable holders for a text and its translation, one also carrying a TranslatedItem and one an
 * icon key. The icon variant can copy itself into another instance. It compares by its two texts,
 * and GetHashCode and the == and != operators follow the same rule.
 */
using System;
using Prism.Mvvm;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class TranslatedItemViewModel : BindableBase
    {
        private string originalText;
        public string OriginalText
        {
            get => originalText;
            set => SetProperty(ref originalText, value);
        }

        private string translatedText;
        public string TranslatedText
        {
            get => translatedText;
            set => SetProperty(ref translatedText, value);
        }

        private TranslatedItem data;
        public TranslatedItem Data
        {
            get => data;
            set => SetProperty(ref data, value);
        }
    }

    public class TranslatedItemWithIconViewModel : BindableBase
    {
        private string originalText;
        public string OriginalText
        {
            get => originalText;
            set => SetProperty(ref originalText, value);
        }

        private string translatedText;
        public string TranslatedText
        {
            get => translatedText;
            set => SetProperty(ref translatedText, value);
        }

        private string iconKey;
        public string IconKey
        { 
            get => iconKey;
            set => SetProperty(ref iconKey, value);
        }

        public void CopyTo(TranslatedItemWithIconViewModel target)
        {
            target.OriginalText = this.OriginalText;
            target.TranslatedText = this.TranslatedText;
            target.IconKey = this.IconKey;
        }

        public override bool Equals(object obj)
        {
            var item = obj as TranslatedItemWithIconViewModel;

            if (item == null)
            {
                return false;
            }

            // IconKey is ignored, so two items that differ only in their icon are equal.
            return this.OriginalText == item.OriginalText && this.TranslatedText == item.TranslatedText;
        }

        public override int GetHashCode()
        {
            // Built from the same two texts as Equals, so equal items hash alike; a null text
            // counts as 0. The texts are settable, so an item changed while it sits in a hashed
            // collection is no longer found there by lookup.
            var hashOriginalText = this.OriginalText?.GetHashCode() ?? 0;
            var hashTranslatedText = this.TranslatedText?.GetHashCode() ?? 0;

            return hashOriginalText*17 + hashTranslatedText;
        }

        public static bool operator ==(TranslatedItemWithIconViewModel me, TranslatedItemWithIconViewModel other)
        {
            // Covers both-null and same-instance. The is null test below avoids calling this
            // operator again, which comparing with == null inside it would do.
            if (ReferenceEquals(me, other))
            {
                return true;
            }

            if (me is null || other is null)
            {
                return false;
            }

            return me.Equals(other);
        }

        public static bool operator !=(TranslatedItemWithIconViewModel me, TranslatedItemWithIconViewModel other)
        {
            return !(me == other);
        }
    }
}
