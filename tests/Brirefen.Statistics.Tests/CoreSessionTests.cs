/*
 * Runs the core services through containers from a TestPlatform, where each start stands for a
 * launch of the app and later starts see what earlier ones stored. StartAsync extracts the seed
 * before it initializes, so the stored configuration is in place for sign-in. The tests cover four
 * things: license acceptance across document versions and sign-in, the session and token from
 * sign-in to sign-out with their events, unit and language settings kept per user, and the stored
 * last application version. xUnit builds a new class instance for each test, so each test gets its
 * own platform, which Dispose releases.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Stubs.SignIn;
using Brirefen.Statistics.Units;
using Prism.Unity;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    public class CoreSessionTests : IDisposable
    {
        /// <summary>
        /// All starts within one test share this platform, which is how a value stored through one
        /// container is read through another, as ApplicationLastVersionIsKept shows.
        /// </summary>
        private readonly TestPlatform platform = new TestPlatform();

        public void Dispose() => platform.Dispose();

        // A start up to the Login page: the stored configuration (the seed's at first) sets up the sign-in.
        private async Task<UnityContainerExtension> StartAsync()
        {
            var container = platform.Start();
            // Extraction is awaited before InitializeAsync, so the initializer reads configuration
            // that is already in place.
            await container.Resolve<ISeederService>().ExtractIfNecessaryAsync();
            await container.Resolve<IInitializer>().InitializeAsync();
            return container;
        }

        /// <summary>
        /// The version and day set the edition apart: "1.1" with day 2 is newer than "1.0" with day
        /// 1 by both fields, so these tests don't show which field the service uses to pick the
        /// latest.
        /// </summary>
        private static Document LicenseAgreement(string version, int day) => new Document
        {
            ApplicationId = "BrirefenStatisticsApp", Key = "LicenseAgreement", Language = "en", Version = version, StartFile = "index.html", LastUpdate = new DateTime(2024, 1, day)
        };

        [Fact]
        public async Task LicenseAgreementIsAskedUntilAcceptedAndAgainForANewerVersion()
        {
            var container = await StartAsync();
            // Only version 1.0 is stored and nothing has been accepted yet, so the check below is
            // false.
            await container.Resolve<IDocumentRepository>().UpdateDocumentsAsync(new[] { LicenseAgreement("1.0", 1) });
            var licenseAgreementService = container.Resolve<ILicenseAgreementService>();
            Assert.False(await licenseAgreementService.IsLicenseAgreementAcceptedAsync());

            // The agreement that GetLicenseAgreementAsync returns is accepted, which here is 1.0,
            // the only one stored.
            await licenseAgreementService.AcceptLicenseAgreementAsync(await licenseAgreementService.GetLicenseAgreementAsync());
            Assert.True(await licenseAgreementService.IsLicenseAgreementAcceptedAsync());

            // Accepted before the sign-in, it holds for the user who signs in, at the next start too.
            Assert.True(await container.Resolve<IUserSessionService>().SignUpOrInAsync());
            // The container is replaced by a new start, so a true result below means the
            // acceptance was stored with the signed-in user and not only kept in memory.
            container = await StartAsync();
            licenseAgreementService = container.Resolve<ILicenseAgreementService>();
            Assert.True(await licenseAgreementService.IsLicenseAgreementAcceptedAsync());

            // The service was resolved before this update and still sees it. Adding 1.1 makes the
            // accepted 1.0 no longer count, so acceptance holds per version.
            await container.Resolve<IDocumentRepository>().UpdateDocumentsAsync(new[] { LicenseAgreement("1.0", 1), LicenseAgreement("1.1", 2) });
            Assert.False(await licenseAgreementService.IsLicenseAgreementAcceptedAsync());
            // GetLicenseAgreementAsync now returns the newer 1.1, and accepting it makes the check
            // true again.
            await licenseAgreementService.AcceptLicenseAgreementAsync(await licenseAgreementService.GetLicenseAgreementAsync());
            Assert.True(await licenseAgreementService.IsLicenseAgreementAcceptedAsync());
        }

        [Fact]
        public async Task SignInKeepsTheSessionAndTheTokenUntilSignOut()
        {
            var container = await StartAsync();
            var userSessionService = container.Resolve<IUserSessionService>();
            // The handlers record what the events carry, so the asserts below can check that
            // sign-in and sign-out raised them.
            string loggedInUser = null;
            var loggedOut = false;
            userSessionService.UserLoggedInEvent += (s, e) => loggedInUser = e.UserName;
            userSessionService.UserLoggedOutEvent += (s, e) => loggedOut = true;
            // Before any sign-in, the token lookup returns null rather than throwing.
            Assert.False(await userSessionService.IsSignedInAsync());
            Assert.Null(await userSessionService.GetAccessTokenSilentAsync());

            Assert.True(await userSessionService.SignUpOrInAsync());
            Assert.Equal(B2CSignIn.UserName, loggedInUser);
            Assert.True(await userSessionService.IsSignedInWithValidTokenAsync());
            // Sign-in also sets up a current filter profile under the stub user's object id.
            Assert.NotNull(await container.Resolve<IFilterRepository>().GetCurrentFilterProfileAsync(B2CSignIn.UserObjectId));

            // The next start (offline) finds the signed-in user.
            var nextStart = (await StartAsync()).Resolve<IUserSessionService>();
            // The second start reads the stored session while the first container is still alive.
            Assert.True(await nextStart.IsSignedInAsync());
            Assert.Equal(B2CSignIn.UserObjectId, await nextStart.GetUserIdAsync());
            Assert.Equal(B2CSignIn.UserName, await nextStart.GetUserNameAsync());

            // Sign-out goes through the first start's service, and all the checks after it use
            // that same service.
            await userSessionService.SignOutAsync();
            Assert.True(loggedOut);
            Assert.False(await userSessionService.IsSignedInAsync());
            Assert.Null(await userSessionService.GetUserIdAsync());
            Assert.Null(await userSessionService.GetAccessTokenSilentAsync());
        }

        [Fact]
        public async Task UnitsAndLanguageAreKeptPerUser()
        {
            var container = await StartAsync();
            var userSettingsService = container.Resolve<IUserSettingsService>();
            var userSessionService = container.Resolve<IUserSessionService>();
            await userSessionService.SignUpOrInAsync();
            // Only yarn and fiber length are changed, so the other three units keep their default
            // values, which the assert at the end lists as Dtex, Ktex and Ne.
            var units = userSettingsService.DefaultUnitSettings;
            units.UnitSettingYarn = TexUnit.Tex;
            units.UnitSettingFiberLength = LengthUnit.Inch;
            await userSettingsService.SetUnitSettingsAsync(units);
            await userSettingsService.SetLanguageAsync(new TranslatedItem("de", "Deutsch"));

            await userSessionService.SignOutAsync();
            // After sign-out the defaults apply again (yarn Ne, language en), which shows the
            // changed values were stored for the user and not globally.
            Assert.Equal(TexUnit.Ne, (await userSettingsService.GetUnitSettingsAsync()).UnitSettingYarn);
            Assert.Equal("en", (await userSettingsService.GetLanguageAsync()).OriginalText);

            container = await StartAsync();
            // Signing the same stub user in on a new start brings back Tex, Inch and "de".
            await container.Resolve<IUserSessionService>().SignUpOrInAsync();
            userSettingsService = container.Resolve<IUserSettingsService>();
            var stored = await userSettingsService.GetUnitSettingsAsync();
            Assert.Equal(new Unit[] { TexUnit.Dtex, LengthUnit.Inch, TexUnit.Ktex, TexUnit.Ne, TexUnit.Tex },
                new Unit[] { stored.UnitSettingFiberFineness, stored.UnitSettingFiberLength, stored.UnitSettingSliver, stored.UnitSettingRoving, stored.UnitSettingYarn });
            Assert.Equal("de", (await userSettingsService.GetLanguageAsync()).OriginalText);
        }

        [Fact]
        public async Task ApplicationLastVersionIsKept()
        {
            // Two bare starts, without the seeder or the initializer, are enough for the
            // application settings to keep a value between them.
            await platform.Start().Resolve<IApplicationSettings>().SetApplicationLastVersion("1.2.3");

            Assert.Equal("1.2.3", await platform.Start().Resolve<IApplicationSettings>().GetApplicationLastVersion());
        }
    }
}
