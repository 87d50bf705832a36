/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericListItemCell : ViewCell
    {
        public GenericListItemCell()
        {
            // Loads the XAML layout into this cell; its child views don't exist until this runs.
            this.InitializeComponent();
        }
    }
}
