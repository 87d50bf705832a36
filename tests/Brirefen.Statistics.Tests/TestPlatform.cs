using System;
using System.Globalization;
using System.IO;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.DataAccess;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Logging;
using Brirefen.Statistics.Logging.Contract.Required;
using Brirefen.Statistics.Stubs.SignIn;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;
using Prism.Unity;

namespace Brirefen.Statistics.Tests
{
    /// <summary>
    /// The platform's part, as a host does it: the app's modules, then the platform services (folders on a temp
    /// folder, the device language, MSAL's web UI and HTTP from the sign-in stand-in).
    /// </summary>
    public sealed class TestPlatform : IDatabaseDirectoryProvider, ILogDirectoryProvider, ILocalizer
    {
        /// <summary>
        /// Each instance gets its own new temporary folder, so runs never share database or log
        /// files.
        /// </summary>
        public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;

        // A new container on the same folder is a new start of the app.
        public UnityContainerExtension Start()
        {
            var registry = new UnityContainerExtension();
            new LoggingModule().RegisterServices(registry);
            new DomainModule().RegisterServices(registry);
            new DataAccessModule().RegisterServices(registry);
            new Chart.ChartModule().RegisterServices(registry);
            new Core.CoreModule().RegisterServices(registry);

            // Registered after the modules so these instances are the ones resolved for these
            // interfaces.
            registry.RegisterInstance<IDatabaseDirectoryProvider>(this);
            registry.RegisterInstance<ILogDirectoryProvider>(this);
            registry.RegisterInstance<ILocalizer>(this);
            // One sign-in object serves both MSAL registrations, so the web UI and HTTP share
            // state.
            var signIn = new B2CSignIn();
            registry.RegisterInstance<ICustomWebUi>(signIn);
            registry.RegisterInstance<IMsalHttpClientFactory>(signIn);
            return registry;
        }

        /// <summary>
        /// Database and log share one folder, so deleting it removes both.
        /// </summary>
        public string GetDatabaseDirectoryPath() => Folder;

        public string GetLogDirectoryPath() => Folder;

        /// <summary>
        /// The culture never changes, so handlers are dropped and never raised.
        /// </summary>
        public event EventHandler<CultureInfoChangedEventArgs> CultureInfoChangedEvent { add { } remove { } }

        /// <summary>
        /// Always English, which the "en" checks in the tests rely on.
        /// </summary>
        public CultureInfo GetCurrentCulture() => CultureInfo.GetCultureInfo("en");

        // Not IDisposable: Unity disposes an instance whose registration a test replaces, which would delete the folder.
        // The pages' last log lines may still be written into the folder as a test ends.
        public void Dispose()
        {
            // Up to 20 attempts, 100 ms apart (about 1.9 s); on the 20th the filter fails and the
            // IOException propagates.
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    Directory.Delete(Folder, true);
                    return;
                }
                catch (IOException) when (attempt < 20)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }
    }

    /// <summary>A phone platform's Bootstrapper, as a host writes it: the platform services (this platform's folders and
    /// language, the sign-in stand-in's MSAL parts, display density, PDF viewer, platform hook).</summary>
    public sealed class TestBootstrapper : Mobile.Bootstrapper, IDisplayDensityProvider, Mobile.Interfaces.IPdfViewer, IPlatformService
    {
        private readonly TestPlatform platform;

        public TestBootstrapper(TestPlatform platform) => this.platform = platform;

        protected override void RegisterPlatformServices(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IDatabaseDirectoryProvider>(platform);
            containerRegistry.RegisterInstance<ILogDirectoryProvider>(platform);
            containerRegistry.RegisterInstance<ILocalizer>(platform);
            // One sign-in object serves both MSAL registrations, so they share state.
            var signIn = new B2CSignIn();
            containerRegistry.RegisterInstance<ICustomWebUi>(signIn);
            containerRegistry.RegisterInstance<IMsalHttpClientFactory>(signIn);
            containerRegistry.RegisterInstance<IDisplayDensityProvider>(this);
            containerRegistry.RegisterInstance<Mobile.Interfaces.IPdfViewer>(this);
            containerRegistry.RegisterInstance<IPlatformService>(this);
        }

        public double GetDisplayDensity() => 2;

        /// <summary>
        /// Reports success without showing anything.
        /// </summary>
        public System.Threading.Tasks.Task<bool> ShowPdfAsync(string path) => System.Threading.Tasks.Task.FromResult(true);
    }
}
