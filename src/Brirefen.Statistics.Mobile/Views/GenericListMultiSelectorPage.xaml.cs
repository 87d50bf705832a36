using Brirefen.Statistics.Mobile.Localization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class GenericListMultiSelectorPage : BaseNavigationPage
  {
    public GenericListMultiSelectorPage()
    {
      // Builds the compiled XAML; its named elements stay null until then.
      InitializeComponent();
    }
  }
}
