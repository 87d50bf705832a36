// The platform's part of Brirefen Statistics, as an Android or iOS project would give it, and no more:
// the app's folder, culture, display density, PDF viewer, and MSAL's web UI and HTTP from the sign-in stand-in.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Logging.Contract.Required;
using Brirefen.Statistics.Mobile;
using Brirefen.Statistics.Mobile.Interfaces;
using Brirefen.Statistics.Stubs.SignIn;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;
using Prism.Ioc;
using Prism.Unity;
using Unity;

namespace Brirefen.Statistics.Host
{
    public class HostBootstrapper : Bootstrapper, IDatabaseDirectoryProvider, ILogDirectoryProvider, ILocalizer, IDisplayDensityProvider, IPdfViewer, IPlatformService
    {
        private readonly string dataFolder;
        private readonly Uri serverUrl;

        public HostBootstrapper(string dataFolder, Uri serverUrl)
        {
            this.dataFolder = Path.GetFullPath(dataFolder);
            this.serverUrl = serverUrl;
            Directory.CreateDirectory(this.dataFolder);
        }

        public event EventHandler<CultureInfoChangedEventArgs> CultureInfoChangedEvent;

        /// <summary>The PDFs the viewer was asked to show.</summary>
        public ConcurrentQueue<string> ShownPdfs { get; } = new ConcurrentQueue<string>();

        protected override void RegisterPlatformServices(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IDatabaseDirectoryProvider>(this);
            containerRegistry.RegisterInstance<ILogDirectoryProvider>(this);
            containerRegistry.RegisterInstance<ILocalizer>(this);
            containerRegistry.RegisterInstance<IDisplayDensityProvider>(this);
            containerRegistry.RegisterInstance<IPdfViewer>(this);
            containerRegistry.RegisterInstance<IPlatformService>(this);
            var signIn = new B2CSignIn();
            containerRegistry.RegisterInstance<ICustomWebUi>(signIn);
            containerRegistry.RegisterInstance<IMsalHttpClientFactory>(signIn);

            // At the first start, the API URL settings that the Developer page edits point at the server stand-in.
            var settings = containerRegistry.GetContainer().Resolve<IApplicationSettings>();
            if (settings.GetStatisticsApiUrlAsync().GetAwaiter().GetResult() == null)
            {
                settings.SetStatisticsApiUrlAsync(new Uri(serverUrl, "statistics/").ToString()).GetAwaiter().GetResult();
                settings.SetServicesApiUrlAsync(new Uri(serverUrl, "services/").ToString()).GetAwaiter().GetResult();
            }
        }

        public string GetDatabaseDirectoryPath() => dataFolder;

        public string GetLogDirectoryPath() => Path.Combine(dataFolder, "Logs");

        public CultureInfo GetCurrentCulture() => CultureInfo.GetCultureInfo("en");

        public double GetDisplayDensity() => 3.0;

        public Task<bool> ShowPdfAsync(string path)
        {
            ShownPdfs.Enqueue(path);
            Console.WriteLine($"PDF viewer: {path}");
            return Task.FromResult(File.Exists(path));
        }
    }
}
