/*
 * Defines a navigation page whose constructor only loads its XAML-declared layout.
 */
namespace Brirefen.Statistics.Mobile.Views
{
    public partial class UserSettingsPage : BaseNavigationPage
    {
        public UserSettingsPage()
        {
            InitializeComponent();
        }
    }
}
