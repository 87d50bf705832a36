/*
 * Reads and updates the app configuration stored on the device through the repository. It raises
 * ApplicationInsightsInstrumentationKeyChanged when an update changes the key. Each getter reloads
 * the whole configuration from the repository and picks out one value; this class caches nothing.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// The app configuration kept on the device; tells when an update changes the Application Insights key.
    /// </summary>
    public class AppConfigurationService : IAppConfigurationService, IAppConfigurationUpdateService
    {
        private readonly IAppConfigurationRepository appConfigurationRepository;

        public AppConfigurationService(IAppConfigurationRepository appConfigurationRepository)
        {
            Guard.ArgumentNotNull(appConfigurationRepository, nameof(appConfigurationRepository));
            this.appConfigurationRepository = appConfigurationRepository;
        }

        public event EventHandler<ApplicationInsightsInstrumentationKeyEventArgs> ApplicationInsightsInstrumentationKeyChanged;

        public Task<AppConfiguration> GetAppConfigurationAsync()
        {
            return appConfigurationRepository.GetApplicationConfigurationAsync();
        }

        public async Task<string> GetApplicationInsightsInstrumentationKeyAsync()
        {
            // ?. gives null when the configuration has no key, so null is a valid result and is
            // compared as such during an update.
            return (await GetAppConfigurationAsync().ConfigureAwait(false)).ApplicationInsightsInstrumentationKey?.ToString();
        }

        public async Task<string> GetPrivacyPolicyUrlAsync()
        {
            return (await GetAppConfigurationAsync().ConfigureAwait(false)).PrivacyPolicyUrl;
        }

        public async Task<string> GetSupportMailAddressAsync()
        {
            return (await GetAppConfigurationAsync().ConfigureAwait(false)).SupportMailAddress;
        }

        public async Task UpdateAppConfigurationAsync(AppConfiguration appConfiguration)
        {
            Guard.ArgumentNotNull(appConfiguration, nameof(appConfiguration));

            // The old key must be read before the write. If it were read afterwards, it would
            // equal the new key and no change would ever be detected.
            var previousKey = await GetApplicationInsightsInstrumentationKeyAsync().ConfigureAwait(false);
            await appConfigurationRepository.UpdateAppConfigurationAsync(appConfiguration).ConfigureAwait(false);

            var key = appConfiguration.ApplicationInsightsInstrumentationKey?.ToString();
            // This is a plain string comparison. Going from null to a key, from a key to null, or
            // from one key to another raises the event; the same key twice does not.
            if (key != previousKey)
            {
                // Handlers run only after the repository write completes. With no subscriber,
                // ?.Invoke does nothing.
                ApplicationInsightsInstrumentationKeyChanged?.Invoke(this, new ApplicationInsightsInstrumentationKeyEventArgs { InstrumentationKey = key });
            }
        }
    }
}
