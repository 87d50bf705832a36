/*
 * End-to-end tests of the settings area, each starting through AppRun at level 1 and opening the
 * Settings page. They cover language, default view type and unit choices through the list
 * selectors, the statistics update, the support mail and privacy link, profile editing and
 * sign-out, the FAQ search, the sample program's PDFs, and the developer page with its log.
 * Choices are checked both on the view models and in the stored user or application settings.
 * Effects outside the app are read from the sign-in class, the e-mail plugin's Sent list,
 * Device.OpenedUris and the platform's shown PDFs.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Factories;
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.Views;
using Brirefen.Statistics.Mobile.Views.Level1;
using Brirefen.Statistics.Stubs.SignIn;
using Brirefen.Statistics.Units;
using Microsoft.Identity.Client.Extensibility;
using Plugin.Messaging;
using Xamarin.Forms;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    [Collection(nameof(AppStarts))]
    public class SettingsTests
    {
        // Licence accepted, signed in through the Login page, the data loaded (the offered statistics update declined):
        // the Settings page opened from Level 1's navigation.
        private static async Task<(AppRun Run, SettingsPageViewModel Settings)> SettingsAsync()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(false);
            await level1.NavigateToSettingsCommand.ExecuteAsync();
            return (run, await run.ShownAsync<SettingsPage, SettingsPageViewModel>());
        }

        // Picks an item in the list selector shown, and waits for the page it returns to.
        private static async Task<TViewModel> SelectAsync<TPage, TViewModel>(AppRun run, System.Func<GenericListItemViewModel, bool> item)
            where TPage : Page where TViewModel : ViewModelBase
        {
            // Single requires the predicate to match exactly one item. Setting SelectedItem and
            // then running SelectedItemChangedCommand does what a tap does, and the selector then
            // returns to the page given as TPage.
            var selector = await run.ShownAsync<GenericListSelectorPage, GenericListSelectorPageViewModel>();
            selector.SelectedItem = selector.Items.Single(item);
            await selector.SelectedItemChangedCommand.ExecuteAsync();
            return await run.ShownAsync<TPage, TViewModel>();
        }

        // The language and the default view type are chosen through the list selector and stored (choosing the
        // language already chosen changes nothing); the update brings the stale statistics up to date; the support
        // e-mail and the privacy policy go to the configured address; the versions are shown.
        [Fact]
        public async Task SettingsStoreChoicesUpdateDataAndContactSupport()
        {
            var (run, settings) = await SettingsAsync();
            var userSettings = run.Resolve<IUserSettingsService>();
            // English starts selected, and the seeded statistics are stale, so the update later in
            // the test has something to bring up to date.
            Assert.Equal("en", settings.SelectedLanguage.OriginalText);
            Assert.False(string.IsNullOrEmpty(settings.AppVersion));
            Assert.NotNull(settings.EditionRedVersion);
            Assert.Equal(EStatisticsDataUpdateState.Stale, settings.StatisticsUpdateState);

            await settings.NavigateToLanguageSelectorCommand.ExecuteAsync();
            // Picking the item already selected keeps "en" stored.
            settings = await SelectAsync<SettingsPage, SettingsPageViewModel>(run, i => i.IsSelected);
            Assert.Equal("en", (await userSettings.GetLanguageAsync()).OriginalText);
            await settings.NavigateToLanguageSelectorCommand.ExecuteAsync();
            // Items carry TranslatedItem DTOs. "de" is picked by its original text and must reach
            // both the page and the stored settings.
            settings = await SelectAsync<SettingsPage, SettingsPageViewModel>(run, i => ((TranslatedItem)i.Dto).OriginalText == "de");
            Assert.Equal("de", settings.SelectedLanguage.OriginalText);
            Assert.Equal("de", (await userSettings.GetLanguageAsync()).OriginalText);

            await settings.NavigateToDefaultViewTypeSelectorCommand.ExecuteAsync();
            // Picking the first item that is not selected must give Tables.
            settings = await SelectAsync<SettingsPage, SettingsPageViewModel>(run, i => !i.IsSelected);
            Assert.Equal(EViewType.Tables, settings.SelectedViewType.Key);
            // The stored default must read Tables, even though Charts is what is passed in.
            Assert.Equal(EViewType.Tables, await userSettings.GetDefaultViewType(EViewType.Charts));

            await settings.UpdateStatisticsDataCommand.ExecuteAsync();
            // The update moves the state from Stale to UpToDate.
            Assert.Equal(EStatisticsDataUpdateState.UpToDate, settings.StatisticsUpdateState);

            await settings.NavigateToEmailCommand.ExecuteAsync();
            // The support mail must have exactly one recipient, the configured support address,
            // and its body must include the app version.
            Assert.Contains(EmailTask.Sent, e => e.Recipients.Single() == "support@brirefen.invalid" && e.Message.Contains(settings.AppVersion));
            await settings.NavigateToPrivacyPolicyCommand.ExecuteAsync();
            // The privacy policy is opened through Device, and the last URI opened must be the
            // configured policy page.
            Assert.Equal("https://brirefen.invalid/privacy", Device.OpenedUris.Last().ToString());
        }

        // Units changed through the list selector (of the units of the group's statistics) are stored in the
        // user's settings.
        [Fact]
        public async Task UnitSettingsStoreTheChosenUnit()
        {
            var (run, settings) = await SettingsAsync();
            await settings.NavigateToUnitSettingsCommand.ExecuteAsync();
            var units = await run.ShownAsync<UnitSettingsPage, UnitSettingsPageViewModel>();
            // The yarn unit setting starts at Ne.
            Assert.Equal(TexUnit.Ne, units.UnitSettingYarn.Unit);

            // The command's parameter names the setting to change. Yarn goes to Tex and sliver to
            // Ne, each picked by its unit DTO.
            units.NavigateToUnitSettingSelectorCommand.Execute("UnitSettingYarn");
            units = await SelectAsync<UnitSettingsPage, UnitSettingsPageViewModel>(run, i => Equals(i.Dto, TexUnit.Tex));
            units.NavigateToUnitSettingSelectorCommand.Execute("UnitSettingSliver");
            units = await SelectAsync<UnitSettingsPage, UnitSettingsPageViewModel>(run, i => Equals(i.Dto, TexUnit.Ne));
            Assert.Equal(TexUnit.Tex, units.UnitSettingYarn.Unit);
            Assert.Equal(TexUnit.Ne, units.UnitSettingSliver.Unit);
            var stored = await run.Resolve<IUserSettingsService>().GetUnitSettingsAsync();
            // Both choices must also be in the stored unit settings, in yarn then sliver order.
            Assert.Equal(new[] { TexUnit.Tex, TexUnit.Ne }, new[] { stored.UnitSettingYarn, stored.UnitSettingSliver });
        }

        // The profile edited with an empty name is refused (nothing changes); with a new name, the page opened
        // again shows it and the Services API holds it; signing out leads to Login and clears the session.
        [Fact]
        public async Task UserSettingsEditTheProfileAndSignOutToLogin()
        {
            var (run, settings) = await SettingsAsync();
            await settings.NavigateToUserSettingsCommand.ExecuteAsync();
            var user = await run.ShownAsync<UserSettingsPage, UserSettingsPageViewModel>();
            // The page title is the user name that the sign-in class signs in with.
            Assert.Equal(B2CSignIn.UserName, user.Title);

            var signIn = (B2CSignIn)run.Resolve<ICustomWebUi>();
            // NewDisplayName is the name the next profile edit returns. An empty name must be
            // refused and the session's user name kept.
            signIn.NewDisplayName = string.Empty;
            await user.EditProfileCommand.ExecuteAsync();
            var session = run.Resolve<IUserSessionService>();
            Assert.Equal(B2CSignIn.UserName, await session.GetUserNameAsync());

            signIn.NewDisplayName = "Edited User";
            await user.EditProfileCommand.ExecuteAsync();
            await user.NavigateBackCommand.ExecuteAsync();
            // Going back and opening the page again shows the title reloaded with the new name.
            await (await run.ShownAsync<SettingsPage, SettingsPageViewModel>()).NavigateToUserSettingsCommand.ExecuteAsync();
            user = await run.ShownAsync<UserSettingsPage, UserSettingsPageViewModel>();
            Assert.Equal("Edited User", user.Title);
            // Reads the user back from the Services API, with the session's access token as a
            // bearer header. The using declaration disposes the response when the test ends.
            var servicesApi = run.Resolve<IServicesApiClientFactory>().CreateClient(await run.Resolve<IApplicationSettings>().GetServicesApiUrlAsync());
            using var me = await servicesApi.GetMeWithHttpMessagesAsync(new CustomHeadersDictionary().AddBearerToken(await session.GetAccessTokenSilentAsync()));
            Assert.Equal("Edited User", me.Body.ActiveDirectoryUser.DisplayName);

            await user.LogoutCommand.ExecuteAsync();
            await run.ShownAsync<LoginPage, LoginPageViewModel>();
            // Sign-out leads to the Login page and leaves the session signed out.
            Assert.False(await session.IsSignedInAsync());
        }

        // The FAQ in the user's language is shown and searched.
        [Fact]
        public async Task FaqShowsTheDocumentAndSearchesIt()
        {
            var (run, settings) = await SettingsAsync();
            await settings.NavigateToFaqCommand.ExecuteAsync();
            var faq = await run.ShownAsync<FaqPage, FaqPageViewModel>();
            // StartFile is the FAQ file on disk. Its text must include the question that the
            // search below looks for.
            Assert.Contains("How are the data updated?", File.ReadAllText(faq.FaqDocument.StartFile));

            var page = (FaqPage)((NavigationPage)run.App.MainPage).CurrentPage;
            // The search bar and web view are found by the names they have in the page's XAML.
            var searchBar = page.FindByName<SearchBar>("SearchBar");
            searchBar.Text = "updated";
            searchBar.SearchCommand.Execute(null);
            var webView = page.FindByName<CustomWebView>("CustomWebView");
            // Searching keeps the web view on the FAQ file and passes the text on as SearchText.
            Assert.Equal(faq.FaqDocument.StartFile, webView.Uri);
            Assert.Equal("updated", webView.SearchText);
        }

        // The sample program's documents are shown by the PDF viewer.
        [Fact]
        public async Task SampleProgramShowsItsPdfs()
        {
            var (run, settings) = await SettingsAsync();
            await settings.NavigateToBrirefenSampleProgramCommand.ExecuteAsync();
            var sampleProgram = await run.ShownAsync<BrirefenSampleProgram, BrirefenSampleProgramViewModel>();
            await sampleProgram.ShowJoinSampleProcessPdfCommand.ExecuteAsync();
            await sampleProgram.ShowLabelForStatisticsSamplePdfCommand.ExecuteAsync();
            // Both files are compared by name, sorted, since the order they were shown in is not
            // checked. Each path must exist on disk.
            Assert.Equal(new[] { "Guidelines.pdf", "Label_Samples.pdf" }, run.Platform.ShownPdfs.Select(Path.GetFileName).OrderBy(n => n));
            Assert.All(run.Platform.ShownPdfs, pdf => Assert.True(File.Exists(pdf), pdf));
        }

        // Settings → app version tapped until the developer entry shows → Developer page, unlocked (a wrong password refused).
        private static async Task<(AppRun Run, DeveloperPageViewModel Developer)> DeveloperAsync()
        {
            var (run, settings) = await SettingsAsync();
            // Each run of UnlockCommand counts as one tap on the app version. Looping until
            // Unlocked keeps the test free of the exact number of taps needed.
            while (!settings.DeveloperMode.Unlocked)
            {
                await settings.DeveloperMode.UnlockCommand.ExecuteAsync();
            }

            await settings.NavigateToDeveloperMenuCommand.ExecuteAsync();
            var developer = await run.ShownAsync<DeveloperPage, DeveloperPageViewModel>();
            developer.Password = "brirefen";
            // A wrong password leaves the page locked, and the right one below unlocks it.
            await developer.UnlockCommand.ExecuteAsync();
            Assert.True(developer.IsLocked);
            developer.Password = "BrirefenDeveloper";
            await developer.UnlockCommand.ExecuteAsync();
            Assert.True(developer.IsUnlocked);
            return (run, developer);
        }

        // Unlocked, the developer page changes the API URLs and the edition (stored when the page is left; the URLs
        // stand after a restart), the telemetry mode, and deletes the statistics.
        [Fact]
        public async Task DeveloperPageUnlocksAndChangesSettingsAndDeletesStatistics()
        {
            var (run, developer) = await DeveloperAsync();
            var statistics = run.Resolve<IStatisticsRepository>();
            Assert.NotEmpty(await statistics.GetAllStatisticHeadersAsync());
            // Deleting empties the statistics repository, which held headers before.
            await developer.DeleteStatisticsCommand.ExecuteAsync();
            Assert.Empty(await statistics.GetAllStatisticHeadersAsync());

            developer.ApplicationInsightsLogMode = ApplicationInsightsLogMode.Disabled;
            // The telemetry mode reaches the developer service as soon as the property is set,
            // without leaving the page.
            Assert.Equal(ApplicationInsightsLogMode.Disabled, run.Resolve<IDeveloperService>().ApplicationInsightsLogMode);

            developer.StatisticsApiUrl = "http://127.0.0.1:9/statistics/";
            developer.ServicesApiUrl = "http://127.0.0.1:9/services/";
            developer.StatisticsEditionId = "Red2024";
            // The URLs and the edition are saved as the page is left, possibly after Settings is
            // already shown, hence the polling below.
            await developer.NavigateBackCommand.ExecuteAsync();
            await run.ShownAsync<SettingsPage, SettingsPageViewModel>();
            var applicationSettings = run.Resolve<IApplicationSettings>();
            // Polls up to 100 times, 50 ms apart, until the edition reads Red2024. The three
            // asserts then check all stored values.
            for (var i = 0; i < 100 && await applicationSettings.GetStatisticsEditionIdAsync() != "Red2024"; i++)
            {
                await Task.Delay(50); // stored as the page is left
            }

            Assert.Equal("http://127.0.0.1:9/statistics/", (await applicationSettings.GetStatisticsApiUrlAsync()).ToString());
            Assert.Equal("http://127.0.0.1:9/services/", (await applicationSettings.GetServicesApiUrlAsync()).ToString());
            Assert.Equal("Red2024", await applicationSettings.GetStatisticsEditionIdAsync());

            // An app started again from the same run must still read the changed statistics URL,
            // so the value was stored and not only held in memory.
            var restarted = AppRun.Start(run);
            await restarted.ShownAsync<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>();
            Assert.Equal("http://127.0.0.1:9/statistics/", (await restarted.Resolve<IApplicationSettings>().GetStatisticsApiUrlAsync()).ToString());
        }

        // The log page (from the developer page) shows the log, clears it and sends it by e-mail.
        [Fact]
        public async Task LogPageShowsClearsAndSendsTheLog()
        {
            var (run, developer) = await DeveloperAsync();
            await developer.NavigateToLogCommand.ExecuteAsync();
            var log = await run.ShownAsync<LogPage, LogPageViewModel>();
            // The log must already contain a "signed in" entry from the sign-in at start.
            Assert.Contains("signed in", log.LogContent);

            await log.ClearLogFileCommand.ExecuteAsync();
            // Clearing also updates the page's LogContent.
            Assert.DoesNotContain("signed in", log.LogContent);

            await log.SendLogMailCommand.ExecuteAsync();
            // The log mail has exactly one recipient, the configured log address. Its body holds
            // the log content as it stands after clearing.
            Assert.Contains(EmailTask.Sent, e => e.Recipients.Single() == "logs@vendor.example" && e.Message.Contains(log.LogContent));
        }
    }
}
