/*
 * Code-behind for a XAML page derived from BaseNavigationPage, with its markup compiled at build
 * time.
 */
using Brirefen.Statistics.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseAgreementPage : BaseNavigationPage
    {
        public LicenseAgreementPage()
        {
            // Builds the elements defined in XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
