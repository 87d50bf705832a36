/*
 * Code-behind for a footer divider view whose content comes from its XAML, loaded by the
 * constructor.
 */
using Xamarin.Forms;
using Brirefen.Statistics.Mobile.Helpers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class FooterDivider : ContentView
    {
        public FooterDivider()
        {
            InitializeComponent();
        }
    }
}
