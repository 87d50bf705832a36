/*
 * Fetches the app configuration from the Statistics API and passes it to
 * IAppConfigurationUpdateService for storing. The flow stops early and keeps the stored
 * configuration in two cases: when no token can be had silently, or when the request does not
 * succeed. Both cases are only logged. The method returns no result, so only the log shows which
 * path ran.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// Stores the app configuration of the Statistics API. It runs before the sign-in, and the API asks for a token:
    /// without one (first start) the stored configuration (at first the seed's) stays.
    /// </summary>
    public class AppConfigurationSyncService : IAppConfigurationSyncService
    {
        private readonly IStatisticsWebService statisticsWebService;
        private readonly IUserSessionService userSessionService;
        private readonly IAppConfigurationUpdateService appConfigurationUpdateService;
        private readonly ILogger logger;

        public AppConfigurationSyncService(
            IStatisticsWebService statisticsWebService,
            IUserSessionService userSessionService,
            IAppConfigurationUpdateService appConfigurationUpdateService,
            ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(statisticsWebService, nameof(statisticsWebService));
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(appConfigurationUpdateService, nameof(appConfigurationUpdateService));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.statisticsWebService = statisticsWebService;
            this.userSessionService = userSessionService;
            this.appConfigurationUpdateService = appConfigurationUpdateService;
            // GetType() names the logger after the runtime type, so a subclass would log under its
            // own name.
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        public async Task UpdateAppConfigurationAsync()
        {
            var accessToken = await userSessionService.GetAccessTokenSilentAsync().ConfigureAwait(false);
            if (accessToken == null)
            {
                logger.Info("No access token: the stored app configuration is kept.");
                return;
            }

            var result = await statisticsWebService.GetAppConfigurationAsync(accessToken).ConfigureAwait(false);
            // Any state other than Success stops here, and that state is written into the warning.
            // Payload is read only after this check.
            if (result.State != EHttpRequestState.Success)
            {
                logger.Warning($"The app configuration could not be loaded ({result.State}): the stored one is kept.");
                return;
            }

            // When the injected service is AppConfigurationService, this call is where
            // ApplicationInsightsInstrumentationKeyChanged can fire.
            await appConfigurationUpdateService.UpdateAppConfigurationAsync(result.Payload).ConfigureAwait(false);
        }
    }
}
