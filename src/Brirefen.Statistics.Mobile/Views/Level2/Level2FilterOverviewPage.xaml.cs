/*
 * Code-behind for a Xamarin.Forms navigation page whose constructor only builds its XAML-declared
 * layout.
 */
using Brirefen.Statistics.Mobile.Controls;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Views.Level2
{
	public partial class Level2FilterOverviewPage : BaseNavigationPage
	{
		public Level2FilterOverviewPage()
		{
			InitializeComponent();
		}
	}
}
