/*
 * Code-behind for a cell whose layout is declared in XAML, compiled at build time, and built when
 * the cell is constructed.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using Brirefen.Statistics.Mobile.Converters;
using Xamarin.Forms;
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.Localization;
using Brirefen.Statistics.Mobile.Behaviors;

namespace Brirefen.Statistics.Mobile.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlendCell : ExtendedViewCell
    {
        public BlendCell()
        {
            // Builds the XAML-declared layout; elements named in the XAML are unset until this
            // runs.
            InitializeComponent();
        }
    }
}
