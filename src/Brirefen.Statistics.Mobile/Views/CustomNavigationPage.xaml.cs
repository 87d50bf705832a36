/*
 * Wraps a root page in a Xamarin.Forms navigation stack whose bar text is always white.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Views
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
            BarTextColor = Color.White; 
        }
    }
}
