/*
 * Runs the start-up sequence once: it syncs the app configuration, reads it, and hands it to the
 * Azure settings. The steps run in that order so the settings receive the synced values. The flag
 * is set only after all three steps succeed, so a call that throws leaves it false and a later
 * call repeats the whole sequence.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Settings;

namespace Brirefen.Statistics.Core.Configuration
{
    public class Initializer : IInitializer
    {
        private readonly IAppConfigurationService appConfigurationService;
        private readonly IAzureSettings azureSettings;
        private readonly IAppConfigurationSyncService appConfigurationSyncService;
        private bool isInitialized;

        public Initializer(
            IAppConfigurationService appConfigurationService,
            IAzureSettings azureSettings,
            IAppConfigurationSyncService appConfigurationSyncService)
        {
            this.appConfigurationService = appConfigurationService;
            this.azureSettings = azureSettings;
            this.appConfigurationSyncService = appConfigurationSyncService;
        }

        public async Task InitializeAsync()
        {
            // Later calls return at once without touching any of the services.
            if (isInitialized)
            {
                return;
            }

            await appConfigurationSyncService.UpdateAppConfigurationAsync().ConfigureAwait(false);
            var appConfiguration = await appConfigurationService.GetAppConfigurationAsync().ConfigureAwait(false);
            azureSettings.Initialize(appConfiguration);
            isInitialized = true;
        }
    }
}
