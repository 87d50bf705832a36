/*
 * Prepares the app at launch and routes the user to the first page. Startup resolves metrics,
 * deletes stored statistics when the installed version differs from the last one recorded, runs
 * seed extraction and records the installed version. It then turns off image fade animations and
 * opens login or the license agreement, depending on whether the license has been accepted. Start,
 * sleep and resume each send an event to metrics.
 */
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Brirefen.Statistics.Mobile.Views;
using Plugin.LatestVersion.Abstractions;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Mobile.Extensions;

namespace Brirefen.Statistics.Mobile
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Assigned in OnInitialized and used afterwards by OnStart, OnSleep and OnResume.
        /// </summary>
        private IMetrics metrics;
        private IApplicationSettings applicationSettings;
        private ILatestVersion latestVersion;

        public App(IPlatformInitializer platformInitializer) : base(platformInitializer)
        {
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();

            // Resolved before the wipe because InitialDataWipe tracks its events through it.
            metrics = Container.Resolve<IMetrics>();

            // Order matters here. InitialDataWipe assigns latestVersion and applicationSettings,
            // which InitializeSeed then reads. The new version is stored only after the comparison
            // has run.
            InitialDataWipe();
            InitializeSeed();
            ConfigureImageService();

            var testResult = Container.Resolve<ILicenseAgreementService>().IsLicenseAgreementAcceptedAsync().Result;
            if (testResult)
            {
                await NavigationService.NavigateWithoutAnimationAsync("/Login").ConfigureAwait(false);
            }
            else
            {
                NavigationParameters parameter = new NavigationParameters();
                // Sends this key to the license page along with the navigation request.
                parameter.Add("LicenseAgreementShowAcceptDeclineButtons");
                await NavigationService.NavigateWithoutAnimationAsync("/Navigation/LicenseAgreementPage", parameter).ConfigureAwait(false);
            }
        }

        private void InitialDataWipe()
        {
            latestVersion = Container.Resolve<ILatestVersion>();
            applicationSettings = Container.Resolve<IApplicationSettings>();
            var previousVersion = applicationSettings.GetApplicationLastVersion().Result;

            // Any mismatch triggers the wipe, for example stored "1.2" against installed "1.3".
            // Equal values leave the stored statistics in place.
            if (latestVersion.InstalledVersionNumber != previousVersion)
            {
                metrics.TrackEvent("InitialDataWipe: OldVersion:" + previousVersion + " NewVersion: " + latestVersion.InstalledVersionNumber);
                var devService = Container.Resolve<IDeveloperService>();
                AsyncHelper.RunSync(() => devService.DeleteStatisticsAsync());
                metrics.TrackEvent("InitialDataWipe: done");
            }
        }

        private void InitializeSeed()
        {
            var seedService = Container.Resolve<ISeederService>();
            AsyncHelper.RunSync(() => seedService.ExtractIfNecessaryAsync());
            // Once this is stored, the next launch of the same version finds the numbers equal and
            // skips the wipe.
            applicationSettings.SetApplicationLastVersion(latestVersion.InstalledVersionNumber);
        }

        private void ConfigureImageService()
        {
            // Turns off fading both for freshly loaded images and for images served from the
            // cache.
            var config = new FFImageLoading.Config.Configuration
            {
                FadeAnimationEnabled = false,
                FadeAnimationForCachedImages = false
            };
            FFImageLoading.ImageService.Instance.Initialize(config);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected override void OnStart()
        {
            metrics.TrackEvent("OnStart");

            base.OnStart();
        }

        protected override void OnSleep()
        {
            metrics.TrackEvent("OnSleep");

            base.OnSleep();
        }

        protected override void OnResume()
        {
            metrics.TrackEvent("OnResume");

            base.OnResume();
        }
    }
}
