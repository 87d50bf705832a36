/*
 * Code-behind that gives a tile grid cell its XAML-declared layout.
 */
namespace Brirefen.Statistics.Mobile.Views.Cells
{
	public partial class FilterGroupTileGridCell : global::Brirefen.Statistics.Mobile.Controls.TileCellGrid
	{
		public FilterGroupTileGridCell ()
		{
			InitializeComponent();
		}
	}
}
