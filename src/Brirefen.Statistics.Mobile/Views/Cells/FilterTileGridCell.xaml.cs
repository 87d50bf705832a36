/*
 * A tile grid cell whose content is defined entirely in its XAML markup.
 */
namespace Brirefen.Statistics.Mobile.Views.Cells {
    
    
    public partial class FilterTileGridCell : Brirefen.Statistics.Mobile.Controls.TileCellGrid {
        
        public FilterTileGridCell() {
            // Builds the XAML-declared child views for this cell.
            this.InitializeComponent();
        }
    }
}
