/*
 * Builds a grid holding a centered stack of an activity indicator above a caption label. Both are
 * bound to this control's own properties, with the control as source.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A busy overlay: a running activity indicator over Caption, running while the overlay is visible.</summary>
    public class CustomActivityIndicator : Grid
    {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
            nameof(Caption), typeof(string), typeof(CustomActivityIndicator));

        public CustomActivityIndicator()
        {
            var indicator = new ActivityIndicator();
            // IsRunning follows the overlay's IsVisible, so hiding the overlay also stops the
            // animation.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsVisible), source: this));

            var caption = new Label { HorizontalTextAlignment = TextAlignment.Center };
            // Using this control as the binding source keeps the caption independent of whatever
            // binding context the overlay inherits.
            caption.SetBinding(Label.TextProperty, new Binding(nameof(Caption), source: this));

            Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { indicator, caption },
            });
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }
}
