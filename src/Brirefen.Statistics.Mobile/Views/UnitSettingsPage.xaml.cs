/*
 * Defines a page deriving from BaseNavigationPage whose layout comes from XAML compiled at build
 * time.
 */
namespace Brirefen.Statistics.Mobile.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitSettingsPage : BaseNavigationPage
    {
        #region Constructors and Destructors

        public UnitSettingsPage()
        {
            // Builds the controls declared in XAML; without this call the page stays empty.
            this.InitializeComponent();
        }

        #endregion
    }
}
