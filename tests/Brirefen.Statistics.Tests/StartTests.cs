using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.Views;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    [Collection(nameof(AppStarts))]
    public class StartTests
    {
        // The start seeds the data and shows the licence agreement; accepted, the app goes on to Login,
        // and starts there next time.
        [Fact]
        public async Task StartShowsTheLicenceAgreementAndAcceptingItLeadsToLogin()
        {
            // A new run, so the licence has not yet been accepted.
            var run = AppRun.Start();
            var licence = await run.ShownAsync<LicenseAgreementPage, LicenseAgreementPageViewModel>();
            Assert.False(licence.IsAccepted);
            Assert.Contains("LicenseAgreement", licence.LicenseAgreement.StartFile);

            // The first navigation item accepts the licence.
            await licence.NavigationItems.First().SelectedCommand.ExecuteAsync();
            await run.ShownAsync<LoginPage, LoginPageViewModel>();

            // Restarting on the same run must open Login directly, proving the acceptance was
            // stored.
            await AppRun.Start(run).ShownAsync<LoginPage, LoginPageViewModel>();
        }
    }
}
