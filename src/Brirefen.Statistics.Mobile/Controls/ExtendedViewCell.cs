/*
 * List cell that adds a bindable, one-way selected background colour, defaulting to Color.Default,
 * plus a plain selection flag.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    public class ExtendedViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCell), Color.Default, propertyChanged: null, validateValue: null, defaultBindingMode: BindingMode.OneWay, coerceValue: null, defaultValueCreator: null);
        public Color SelectedBackgroundColor { get => (Color)GetValue(SelectedBackgroundColorProperty); set => this.SetValue(SelectedBackgroundColorProperty, value); }

        /// <summary>
        /// Plain property, not bindable: setting it raises no change notification.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
