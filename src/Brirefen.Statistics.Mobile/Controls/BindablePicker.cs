/*
 * Declares a view with two bindable properties, an IList of choices and the chosen item. The view
 * itself draws nothing and handles no input.
 */
using System.Collections;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A picker of one of the items of ItemsSource; the platform shows the items and sets SelectedItem.</summary>
    public class BindablePicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(BindablePicker));

        /// <summary>
        /// SelectedItem binds two-way by default, so a value written here flows back to the bound
        /// source without Mode being stated in XAML.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(BindablePicker), null, BindingMode.TwoWay);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}
