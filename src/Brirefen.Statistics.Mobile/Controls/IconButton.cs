/*
 * Builds a content view whose only child is a cached image bound to ImageSource. A tap recognizer
 * on the view itself is bound to Command through CommandTap.
 */
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A button showing only ImageSource; a tap runs Command.</summary>
    public class IconButton : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(IconButton));

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource), typeof(ImageSource), typeof(IconButton));

        public IconButton()
        {
            // InputTransparent stops the image from taking the touch, so the tap reaches the
            // recognizer on the surrounding view.
            var image = new CachedImage { InputTransparent = true };
            image.SetBinding(CachedImage.SourceProperty, new Binding(nameof(ImageSource), source: this));
            Content = image;
            // No parameter path is given, so Command runs with a null parameter.
            GestureRecognizers.Add(CommandTap.For(this, nameof(Command)));
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
    }
}
