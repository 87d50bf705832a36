/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericListSelectorPage : BaseNavigationPage
    {
        public GenericListSelectorPage()
        {
            // Builds the XAML-declared elements, which stay null until this runs.
            InitializeComponent();
        }
    }
}
