/*
 * Derives from BindableObject rather than from a view, so it draws nothing itself. It only carries
 * a bindable icon and command for whatever presents it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A button of the navigation bar (BaseNavigationPage.LeftToolbarItems, RightToolbarItems).</summary>
    public class CustomToolbarItem : BindableObject
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource), typeof(ImageSource), typeof(CustomToolbarItem));

        /// <summary>
        /// Nothing in this class runs Command; whatever shows the item has to invoke it.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(CustomToolbarItem));

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
