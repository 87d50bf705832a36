namespace Brirefen.Statistics.Mobile.Views
{
    public partial class FilterProfilesPage : BaseNavigationPage
    {
	    public FilterProfilesPage()
	    {
		    // Builds the controls declared in this page's XAML markup.
		    InitializeComponent();
	    }
    }
}
