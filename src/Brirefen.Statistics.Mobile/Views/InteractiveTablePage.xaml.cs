/*
 * Page code-behind whose constructor only builds the layout declared in its XAML.
 */
namespace Brirefen.Statistics.Mobile.Views
{
	public partial class InteractiveTablePage : BaseNavigationPage
	{
		public InteractiveTablePage()
		{
			InitializeComponent();
		}
	}
}
