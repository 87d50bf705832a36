/*
 * Page code-behind whose constructor only builds the view declared in the paired XAML.
 */
namespace Brirefen.Statistics.Mobile.Views
{
    public partial class BrirefenSampleProgram : BaseNavigationPage
    {
        public BrirefenSampleProgram()
        {
            // Loads the XAML markup; without this call the page shows none of it.
            InitializeComponent();
        }
    }
}
