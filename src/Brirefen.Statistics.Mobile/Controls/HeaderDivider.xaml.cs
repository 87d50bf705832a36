/*
 * Code-behind for a header divider view; the constructor builds its content from the paired XAML
 * through InitializeComponent.
 */
using Brirefen.Statistics.Mobile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class HeaderDivider : ContentView
    {
        public HeaderDivider()
        {
            InitializeComponent();
        }
    }
}
