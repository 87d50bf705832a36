/*
 * Page code-behind whose constructor only builds the controls declared in its XAML markup.
 */
namespace Brirefen.Statistics.Mobile.Views
{
    public partial class DeveloperPage : BaseNavigationPage
    {
        public DeveloperPage()
        {
            InitializeComponent();
        }
    }
}
