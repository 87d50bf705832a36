/*
 * Xamarin.Forms list cell whose views are built entirely from its XAML markup.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Views.Cells
{
    public partial class FilterProfileCell : ViewCell
    {
        public FilterProfileCell ()
        {
            InitializeComponent ();
        }
    }
}
