/*
 * Builds a centered vertical stack of a caption label and a fixed reload icon. Command runs on a
 * tap anywhere on the stack.
 */
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>Says (Caption) that the app is offline and shows a reload icon; a tap runs Command.</summary>
    public class OfflineIndicator : StackLayout
    {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
            nameof(Caption), typeof(string), typeof(OfflineIndicator));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(OfflineIndicator));

        public OfflineIndicator()
        {
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;

            var caption = new Label { HorizontalTextAlignment = TextAlignment.Center };
            caption.SetBinding(Label.TextProperty, new Binding(nameof(Caption), source: this));
            Children.Add(caption);
            // The icon is resolved once, at construction, from a fixed embedded resource name
            // through ImageResourceExtension. It is not bindable, and the resource must exist
            // under exactly that name.
            Children.Add(new CachedImage
            {
                Source = (ImageSource)new ImageResourceExtension { Source = "Brirefen.Statistics.Mobile.Resources.Images.reload.png" }.ProvideValue(null),
                HeightRequest = 36,
                WidthRequest = 36,
                HorizontalOptions = LayoutOptions.Center,
            });
            // The recognizer sits on the whole stack, so tapping the caption runs Command too.
            // With no parameter path, the parameter is null.
            GestureRecognizers.Add(CommandTap.For(this, nameof(Command)));
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
