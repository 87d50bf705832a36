/*
 * Grid control whose content is defined in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views.Level2
{
    public partial class TileGridFilterControl : Grid
    {
        public TileGridFilterControl()
        {
            // Loads that markup; named child elements stay null until this call.
            InitializeComponent();
        }
    }
}
