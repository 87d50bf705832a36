/*
 * A Xamarin.Forms list cell whose whole layout is declared in its XAML, compiled at build time.
 */
using Brirefen.Statistics.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericListCheckableItemCell : ViewCell
    {
        public GenericListCheckableItemCell()
        {
            // Builds the cell's views from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
