/*
 * Checks each text change of an attached Entry against the current culture's number format and the
 * bindable settings. It puts the previous text back when the new text fails and the old one
 * passed. A value counts as valid if typing more digits can still bring it into range, so only the
 * bound on the value's own side of zero is enforced.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Behaviors
{
    /// <summary>
    /// Lets an entry take only a number that, typed on, can lie between MinValue and MaxValue: whole unless IsDecimal
    /// (then with at most MaxDecimals decimals), empty only if EmptyAllowed. Any other input is undone.
    /// </summary>
    public class IsNumericBehavior : Behavior<Entry>
    {
        /// <summary>
        /// With the default int.MinValue, a lone minus sign and any negative int are accepted.
        /// </summary>
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(
            nameof(MinValue), typeof(int), typeof(IsNumericBehavior), int.MinValue);

        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(
            nameof(MaxValue), typeof(int), typeof(IsNumericBehavior), int.MaxValue);

        public static readonly BindableProperty EmptyAllowedProperty = BindableProperty.Create(
            nameof(EmptyAllowed), typeof(bool), typeof(IsNumericBehavior), false);

        public static readonly BindableProperty IsDecimalProperty = BindableProperty.Create(
            nameof(IsDecimal), typeof(bool), typeof(IsNumericBehavior), false);

        /// <summary>
        /// The default int.MaxValue sets no practical limit on decimals.
        /// </summary>
        public static readonly BindableProperty MaxDecimalsProperty = BindableProperty.Create(
            nameof(MaxDecimals), typeof(int), typeof(IsNumericBehavior), int.MaxValue);

        public int MinValue
        {
            get => (int)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public int MaxValue
        {
            get => (int)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public bool EmptyAllowed
        {
            get => (bool)GetValue(EmptyAllowedProperty);
            set => SetValue(EmptyAllowedProperty, value);
        }

        public bool IsDecimal
        {
            get => (bool)GetValue(IsDecimalProperty);
            set => SetValue(IsDecimalProperty, value);
        }

        public int MaxDecimals
        {
            get => (int)GetValue(MaxDecimalsProperty);
            set => SetValue(MaxDecimalsProperty, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            // Subscribing here and unsubscribing in OnDetachingFrom keeps a detached behavior from
            // receiving the Entry's events.
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The old text is restored only when it passed the check; if both fail, as with
            // invalid text set from code, the change stays. Restoring raises TextChanged again
            // with valid new text, so it does not revert a second time.
            if (!IsValid(e.NewTextValue) && IsValid(e.OldTextValue))
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }

        private bool IsValid(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return EmptyAllowed;
            }

            var culture = CultureInfo.CurrentCulture;
            if (text == culture.NumberFormat.NegativeSign)
            {
                // A lone minus sign can start a negative number, so it passes only when the range
                // reaches below zero.
                return MinValue < 0;
            }

            // With MinValue 10 and MaxValue 99, "1" passes though below 10, since typing on gives
            // "12". "100" fails as above 99, and "-5" fails because -5 is not at least 10.
            double number;
            if (IsDecimal)
            {
                var separator = text.IndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
                // Counts characters after the separator: with "." as separator, "3.14" has it at
                // 1, so 4 - 1 - 1 = 2 decimals, rejected when MaxDecimals is 1.
                var decimals = separator < 0 ? 0 : text.Length - separator - culture.NumberFormat.NumberDecimalSeparator.Length;
                // Only a leading sign and a decimal point are allowed, so thousands separators and
                // exponents fail.
                if (decimals > MaxDecimals || !double.TryParse(text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, culture, out number))
                {
                    return false;
                }
            }
            else if (int.TryParse(text, NumberStyles.AllowLeadingSign, culture, out var whole))
            {
                // Text beyond the int range fails int.TryParse and lands in the else branch below.
                number = whole;
            }
            else
            {
                return false;
            }

            // A digit more moves a number away from zero: once past the bound on its side of zero, typing on can't bring it back.
            return number < 0 ? number >= MinValue : number <= MaxValue;
        }
    }
}
