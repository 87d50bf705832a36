/*
 * Code-behind for a page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartPopUpPage : BaseNavigationPage
    {
        public ChartPopUpPage()
        {
            // Creates the controls declared in XAML, which are null before this call.
            InitializeComponent();
        }
    }
}
