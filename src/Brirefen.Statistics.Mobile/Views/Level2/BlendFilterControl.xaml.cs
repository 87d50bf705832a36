 /*
  * Grid-derived view whose child controls are built from its XAML markup.
  */
 using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views.Level2
{
	public partial class BlendFilterControl : Grid
	{
		public BlendFilterControl()
		{
			InitializeComponent();
		}
	}
}
