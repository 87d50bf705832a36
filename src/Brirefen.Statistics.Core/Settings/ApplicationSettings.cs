/*
 * Exposes fixed app constants and the settings stored on the device. Every get reads the settings
 * record from the repository, and every set changes that record through a delegate and writes it
 * back. The services API URL and the statistics edition ID fall back to the app configuration when
 * their stored value is null or empty. The statistics API URL has no fallback and then yields
 * null, and the chart-text scaling reads as true until it is set.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Settings
{
    /// <summary>
    /// The constants of the app and the settings kept on the device (edited on the developer page).
    /// The API URLs have no built-in default: the platform or the developer page sets them.
    /// </summary>
    public class ApplicationSettings : IApplicationSettings
    {
        private readonly IApplicationSettingsRepository applicationSettingsRepository;
        private readonly IAppConfigurationService appConfigurationService;

        public ApplicationSettings(IApplicationSettingsRepository applicationSettingsRepository, IAppConfigurationService appConfigurationService)
        {
            Guard.ArgumentNotNull(applicationSettingsRepository, nameof(applicationSettingsRepository));
            Guard.ArgumentNotNull(appConfigurationService, nameof(appConfigurationService));

            this.applicationSettingsRepository = applicationSettingsRepository;
            this.appConfigurationService = appConfigurationService;
        }

        public string ApplicationId => "BrirefenStatisticsApp";

        public string DataStoreId => "BrirefenStatisticsDataStore";

        public string DefaultLanguage => "en";

        public int? StatisticsPerFile => 50;

        public async Task<Uri> GetStatisticsApiUrlAsync()
        {
            // There is no fallback here, so a URL that is unset or empty yields null.
            return ToUri((await GetSettingsAsync().ConfigureAwait(false)).StatisticsApiUrl);
        }

        public Task SetStatisticsApiUrlAsync(string url)
        {
            return UpdateSettingsAsync(s => s.StatisticsApiUrl = url);
        }

        public async Task<Uri> GetServicesApiUrlAsync()
        {
            var url = (await GetSettingsAsync().ConfigureAwait(false)).ServicesApiUrl;
            // IsNullOrEmpty lets an empty string fall back as well, so storing "" through
            // SetServicesApiUrlAsync brings back the configuration's URL.
            if (string.IsNullOrEmpty(url))
            {
                url = (await appConfigurationService.GetAppConfigurationAsync().ConfigureAwait(false)).BrirefenServicesUrl;
            }

            return ToUri(url);
        }

        public Task SetServicesApiUrlAsync(string url)
        {
            return UpdateSettingsAsync(s => s.ServicesApiUrl = url);
        }

        public async Task<string> GetStatisticsEditionIdAsync()
        {
            var statisticsEditionId = (await GetSettingsAsync().ConfigureAwait(false)).StatisticsEditionId;
            // This uses the same fallback as the services URL. The result can still be null or
            // empty when the configuration has no default either.
            if (string.IsNullOrEmpty(statisticsEditionId))
            {
                statisticsEditionId = (await appConfigurationService.GetAppConfigurationAsync().ConfigureAwait(false)).DefaultStatisticsEditionId;
            }

            return statisticsEditionId;
        }

        public Task SetStatisticsEditionIdAsync(string statisticsEditionId)
        {
            return UpdateSettingsAsync(s => s.StatisticsEditionId = statisticsEditionId);
        }

        public async Task<bool> GetScaleChartTextAsync()
        {
            // A stored null means the value was never set, and that reads as true.
            return (await GetSettingsAsync().ConfigureAwait(false)).ScaleChartText ?? true;
        }

        public Task SetScaleChartTextAsync(bool scaleChartText)
        {
            return UpdateSettingsAsync(s => s.ScaleChartText = scaleChartText);
        }

        public async Task<string> GetApplicationLastVersion()
        {
            // Returned as stored, which is null when it was never set.
            return (await GetSettingsAsync().ConfigureAwait(false)).ApplicationLastVersion;
        }

        public Task SetApplicationLastVersion(string version)
        {
            return UpdateSettingsAsync(s => s.ApplicationLastVersion = version);
        }

        private static Uri ToUri(string url)
        {
            // Null and empty both map to null. Any other text goes to the Uri constructor, which
            // throws UriFormatException unless the text is an absolute URI.
            return string.IsNullOrEmpty(url) ? null : new Uri(url);
        }

        /// <summary>
        /// The record is fetched from the repository on every call, and nothing is cached in this
        /// class.
        /// </summary>
        private Task<Statistics.Domain.ApplicationSettings> GetSettingsAsync()
        {
            return applicationSettingsRepository.GetApplicationSettingsAsync();
        }

        private async Task UpdateSettingsAsync(Action<Statistics.Domain.ApplicationSettings> update)
        {
            // Read the record, change it through the delegate, then write the whole record back.
            var settings = await GetSettingsAsync().ConfigureAwait(false);
            update(settings);
            await applicationSettingsRepository.UpdateApplicationSettingsAsync(settings).ConfigureAwait(false);
        }
    }
}
