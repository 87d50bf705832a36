/*
 * A navigation page with no logic of its own; its layout comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views.Level1
{
    public partial class Level1FilterOverviewPage : BaseNavigationPage
    {
        public Level1FilterOverviewPage()
        {
            // Builds the XAML-declared elements, so any code using them must come after this call.
            InitializeComponent();
        }
    }
}
