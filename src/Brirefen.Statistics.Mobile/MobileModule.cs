/*
 * Wires the mobile app into a Prism app running on the Unity container. RegisterServices is the
 * single entry point: it checks the registry, takes the underlying Unity container from it, and
 * fills both. The Unity container gets the filter-control view models, the app-wide singleton
 * services, per-resolve factories for two cross-platform plugins, and the navigation service. The
 * Prism registry gets the pages, each under a string key. Registrations are only added, never read
 * back here, so all lookups by key or interface happen when other code resolves or navigates.
 */
using Plugin.LatestVersion;
using Plugin.LatestVersion.Abstractions;
using Plugin.Messaging;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Unity;
using Unity.Injection;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.ExceptionHandling;
using Brirefen.Statistics.Mobile.Services;
using Brirefen.Statistics.Mobile.Views;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.ViewModels.Level2;
using Brirefen.Statistics.Mobile.Views.Level1;
using Brirefen.Statistics.Mobile.Views.Level2;
using Brirefen.Statistics.Mobile.Wrappers;

using IDevice = Brirefen.Statistics.Mobile.Wrappers.IDevice;

namespace Brirefen.Statistics.Mobile
{
    public class MobileModule : IUnityModule
    {
        /// <summary>
        /// Called by Prism while the app starts up; the registry must be non-null because both
        /// helper methods and the direct registrations work on it or its container.
        /// </summary>
        public void RegisterServices(IContainerRegistry containerRegistry)
        {
            Guard.ArgumentNotNull(containerRegistry, nameof(containerRegistry));

            // The Unity container is taken from the registry because the named and factory-based
            // registrations below rely on Unity-specific APIs that the registry abstraction does
            // not offer.
            var container = containerRegistry.GetContainer();
            RegisterViewModels(container);
            RegisterPages(containerRegistry);

            // Each of these singletons is created once, on first resolve, and that one instance is
            // then shared by every consumer for the container's lifetime.
            container.RegisterSingleton<IMetrics, ApplicationInsightsMetrics>();
            container.RegisterSingleton<IIconService, IconService>();
            container.RegisterSingleton<IDevice, DeviceWrapper>();
            container.RegisterSingleton<IViewModeService, ViewModeService>();
            container.RegisterSingleton<IFilterProfileUiService, FilterProfileUiService>();
            container.RegisterSingleton<IReportUiService, ReportUiService>();
            container.RegisterSingleton<IFileSystemAccess, FileSystemAccess>();
            container.RegisterSingleton<IStatisticsDataSyncUiService, StatisticsDataSyncUiService>();
            container.RegisterSingleton<IUserDialogService, UserDialogService>();

            // InjectionFactory runs the lambda on every resolve with no lifetime manager, so each
            // resolve re-reads the plugin's Current property rather than caching an instance in
            // the container.
            container.RegisterType<IEmailTask>(new InjectionFactory(_ => CrossMessaging.Current.EmailMessenger));
            container.RegisterType<ILatestVersion>(new InjectionFactory(_ => CrossLatestVersion.Current));
            // Registered as a plain type mapping, so each resolve builds a new
            // PageNavigationService instance.
            container.RegisterType<INavigationService, Prism.Navigation.PageNavigationService>();
        }

        /// <summary>
        /// Registers several implementations against the same interface; Unity keeps only the last
        /// unnamed mapping for an interface, so each one is given a distinct name here.
        /// </summary>
        private static void RegisterViewModels(IUnityContainer container)
        {
            // The name is the implementation's full type name, so a caller resolves a specific
            // filter control by passing, for example,
            // typeof(YarnApplicationControlViewModel).FullName.
            container.RegisterType<IFilterControlViewModel, BlendFilterControlViewModel>(
                typeof(BlendFilterControlViewModel).FullName);
            container.RegisterType<IFilterControlViewModel, MaterialStateTypeControlViewModel>(
                typeof(MaterialStateTypeControlViewModel).FullName);
            container.RegisterType<IFilterControlViewModel, MaterialStateFormControlViewModel>(
                typeof(MaterialStateFormControlViewModel).FullName);
            container.RegisterType<IFilterControlViewModel, FabricApplicationControlViewModel>(
                typeof(FabricApplicationControlViewModel).FullName);
            container.RegisterType<IFilterControlViewModel, YarnApplicationControlViewModel>(
                typeof(YarnApplicationControlViewModel).FullName);
        }

        /// <summary>
        /// Each string is the key used to navigate to the page; keys must be unique, and renaming
        /// one breaks any navigation that still uses the old key.
        /// </summary>
        private static void RegisterPages(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<ChartPage>("Chart");
            containerRegistry.RegisterForNavigation<ChartPopUpPage>("ChartPopUp");
            containerRegistry.RegisterForNavigation<DeveloperPage>("Developer");
            containerRegistry.RegisterForNavigation<InteractiveTablePage>("InteractiveTable");
            containerRegistry.RegisterForNavigation<FilterProfilesPage>("FilterProfiles");
            // Only these two pages are paired with an explicit view model type; the others are
            // registered without one.
            containerRegistry.RegisterForNavigation<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>("Level1FilterOverview");
            containerRegistry.RegisterForNavigation<Level2FilterOverviewPage, Level2FilterOverviewPageViewModel>("Level2FilterOverview");
            containerRegistry.RegisterForNavigation<LoadingPage>("Loading");
            containerRegistry.RegisterForNavigation<LogPage>("Log");
            containerRegistry.RegisterForNavigation<LoginPage>("Login");
            containerRegistry.RegisterForNavigation<CustomNavigationPage>("Navigation");
            containerRegistry.RegisterForNavigation<SettingsPage>("Settings");
            containerRegistry.RegisterForNavigation<UserSettingsPage>("UserSettings");
            containerRegistry.RegisterForNavigation<UnitSettingsPage>("UnitSettings");
            containerRegistry.RegisterForNavigation<GenericListSelectorPage>("GenericListSelectorPage");
            containerRegistry.RegisterForNavigation<GenericListMultiSelectorPage>("GenericListMultiSelectorPage");
            containerRegistry.RegisterForNavigation<LicenseAgreementPage>("LicenseAgreementPage");
            containerRegistry.RegisterForNavigation<FaqPage>("FaqPage");
            containerRegistry.RegisterForNavigation<BrirefenSampleProgram>("BrirefenSampleProgram");
        }
    }
}
