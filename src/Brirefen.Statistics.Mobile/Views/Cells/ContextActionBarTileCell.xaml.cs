using Brirefen.Statistics.Mobile.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views.Cells
{
    /// <summary>Implements a component to display an action bar item.</summary>
    public partial class ContextActionBarTileCell : TileCellGrid
    {
        public ContextActionBarTileCell()
        {
            // Builds the layout from the companion XAML file; its named elements exist only
            // afterwards.
            InitializeComponent();
        }
    }
}
