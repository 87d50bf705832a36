using System;
using System.Globalization;
using System.IO;
using Brirefen.Statistics.Core.Caching;
using Brirefen.Statistics.Core.Configuration;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Providers;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.Core.Services.Documents;
using Brirefen.Statistics.Core.Settings;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Core.Wrappers;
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
    public sealed class TestPlatform : IDatabaseDirectoryProvider, ILogDirectoryProvider, ILocalizer, IDisposable
    {
        public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;

        public static string RepositoryFolder
        {
            get
            {
                var folder = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(folder.FullName, "Brirefen.Statistics.sln")))
                {
                    folder = folder.Parent;
                }

                return folder.FullName;
            }
        }

        // A new container on the same folder is a new start of the app.
        public UnityContainerExtension Start()
        {
            var registry = new UnityContainerExtension();
            new LoggingModule().RegisterServices(registry);
            new DomainModule().RegisterServices(registry);
            new DataAccessModule().RegisterServices(registry);
            new Chart.ChartModule().RegisterServices(registry);
            RegisterCore(registry);

            registry.RegisterInstance<IDatabaseDirectoryProvider>(this);
            registry.RegisterInstance<ILogDirectoryProvider>(this);
            registry.RegisterInstance<ILocalizer>(this);
            var signIn = new B2CSignIn();
            registry.RegisterInstance<ICustomWebUi>(signIn);
            registry.RegisterInstance<IMsalHttpClientFactory>(signIn);
            return registry;
        }

        // Until CoreModule compiles: the registrations of CoreModule these tests need.
        private static void RegisterCore(UnityContainerExtension container)
        {
            container.RegisterSingleton<IApplicationSettings, Core.Settings.ApplicationSettings>();
            container.RegisterSingleton<IAzureSettings, AzureSettings>();
            container.RegisterSingleton<IStatisticsWebService, StatisticsWebService>();
            container.RegisterSingleton<ITranslationCache, TranslationCache>();
            container.RegisterSingleton<IUserSessionService, UserSessionService>();
            container.RegisterSingleton<IDeveloperService, DeveloperService>();
            container.RegisterSingleton<IDataAccessExceptionLogger, DataAccessExceptionLogger>();
            container.RegisterSingleton<IInitializer, Initializer>();
            container.RegisterSingleton<AppConfigurationService>();
            container.RegisterSingleton<IAppConfigurationService, AppConfigurationService>();
            container.RegisterSingleton<IAppConfigurationUpdateService, AppConfigurationService>();
            container.RegisterSingleton<IFileSystemAccess, FileSystemAccess>();
            container.RegisterSingleton<IDocumentService, DocumentService>();
            container.RegisterSingleton<ILicenseAgreementService, LicenseAgreementService>();
            container.RegisterSingleton<IPublicClientApplicationFactory, PublicClientApplicationFactory>();
            container.RegisterSingleton<IAppConfigurationSyncService, AppConfigurationSyncService>();
            container.RegisterSingleton<ITranslationProvider, TranslationProvider>();
            container.RegisterSingleton<IUserSettingsService, UserSettingsService>();
            container.RegisterSingleton<IWebServiceErrorHandler, WebServiceErrorHandler>();
        }

        public string GetDatabaseDirectoryPath() => Folder;

        public string GetLogDirectoryPath() => Folder;

        public event EventHandler<CultureInfoChangedEventArgs> CultureInfoChangedEvent { add { } remove { } }

        public CultureInfo GetCurrentCulture() => CultureInfo.GetCultureInfo("en");

        public void Dispose() => Directory.Delete(Folder, true);
    }
}
