/*
 * Page code-behind whose buttons ask the view model to reload or clear the log, then show its
 * LogContent text.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogPage : BaseNavigationPage    {

        private LogPageViewModel vm;

        public LogPage(Unity.IUnityContainer container)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets the binding context this cast reads.
            this.vm = (LogPageViewModel)this.BindingContext;
        }

        private async void ReloadLogClicked(object sender, System.EventArgs e)
        {
            await this.vm.OnReloadLogAsync().ConfigureAwait(false);

            // ConfigureAwait(false) may resume off the UI thread, so the text update is posted to
            // the main thread.
            Device.BeginInvokeOnMainThread(() => { this.LogContent.Text = this.vm.LogContent; });
        }

        private async void ClearLogClicked(object sender, System.EventArgs e)
        {
            await this.vm.ClearLogFileAsync().ConfigureAwait(false);

            Device.BeginInvokeOnMainThread(() => this.LogContent.Text = this.vm.LogContent);
        }
    }
}
