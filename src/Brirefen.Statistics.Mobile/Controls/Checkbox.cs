/*
 * Holds a two-way bindable IsChecked flag that a tap recognizer, added in the constructor, flips.
 * Drawing the box is not done in this class.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A check box: a tap toggles IsChecked.</summary>
    public class Checkbox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);

        public Checkbox()
        {
            var tap = new TapGestureRecognizer();
            // Setting through the property, not a field, lets the new value flow back through a
            // two-way binding.
            tap.Tapped += (sender, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
