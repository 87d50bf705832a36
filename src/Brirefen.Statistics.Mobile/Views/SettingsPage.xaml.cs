/*
 * Code-behind for a settings page derived from BaseNavigationPage, with its layout compiled from
 * XAML at build time.
 */
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.Localization;
using Brirefen.Statistics.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BaseNavigationPage
    {
        public SettingsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
