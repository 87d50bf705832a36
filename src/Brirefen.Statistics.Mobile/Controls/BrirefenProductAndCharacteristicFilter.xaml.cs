/*
 * Code-behind for a control whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrirefenProductAndCharacteristicFilter
    {
        public BrirefenProductAndCharacteristicFilter()
        {
            // Loads the XAML-defined children; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
