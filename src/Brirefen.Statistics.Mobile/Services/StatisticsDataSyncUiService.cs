/*
 * Runs a statistics data update only for a signed-in user, offering sign-in through a confirmation
 * dialog first. It relays the sync service's progress events to its own subscribers. Checking for
 * updates goes straight to the sync service with no sign-in check. During an update the private
 * handler is attached to the sync service and forwards each event with this service as sender, and
 * it is detached once the update returns.
 */
using System;
using System.Threading.Tasks;

using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Mobile.Services
{
    /// <summary>
    /// Statistics data sync UI service.
    /// </summary>
    public class StatisticsDataSyncUiService : IStatisticsDataSyncUiService
    {
        private readonly IStatisticsDataSyncService statisticsDataSyncService;
        private readonly IUserSessionService userSessionService;
        private readonly ITranslationProvider translationProvider;
        private readonly IUserDialogService userDialogService;
        private readonly ILogger logger;

        public StatisticsDataSyncUiService(
            IStatisticsDataSyncService statisticsDataSyncService,
            IUserSessionService userSessionService,
            ITranslationProvider translationProvider,
            IUserDialogService userDialogService,
            ILoggerFactory loggerFactory)
        {
            this.statisticsDataSyncService = statisticsDataSyncService;
            this.userSessionService = userSessionService;
            this.translationProvider = translationProvider;
            this.userDialogService = userDialogService;
            // The logger is created for the runtime type, so a subclass logs under its own type.
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        /// <inheritdoc/>
        public event EventHandler<ProgressEventArgs> UpdateProgress;

        /// <inheritdoc/>
        public Task<EStatisticsDataUpdateState> CheckForUpdatedStatisticsDataAsync()
        {
            return this.statisticsDataSyncService.CheckForUpdatedStatisticsDataAsync();
        }

        /// <inheritdoc/>
        public async Task<bool> UpdateStatisticsDataWithAskingForUserCredentialsAsync()
        {
            // If sign-in is not achieved, false comes back without the sync service being called.
            if (await EnsureUserIsSignedInAsync().ConfigureAwait(false))
            {
                // Subscribed just for the duration of this update, so progress is relayed only
                // while it runs.
                this.statisticsDataSyncService.UpdateProgress += this.OnUpdateProgress;
                var updateSuccessfull = await this.statisticsDataSyncService.UpdateStatisticsDataAsync().ConfigureAwait(false);
                this.statisticsDataSyncService.UpdateProgress -= this.OnUpdateProgress;
                return updateSuccessfull;
            }

            return false;
        }

        private void OnUpdateProgress(object sender, ProgressEventArgs e)
        {
            // The sender is replaced by this service and the event args pass through unchanged;
            // nothing happens when no one has subscribed.
            UpdateProgress?.Invoke(this, e);
        }

        private async Task<bool> EnsureUserIsSignedInAsync()
        {
            var isSignedIn = await userSessionService.IsSignedInWithValidTokenAsync().ConfigureAwait(false);
            this.logger.Info($"User is signed in with a valid token = '{isSignedIn}'");

            // When the user is not signed in, they are asked first. Declining keeps false, and
            // accepting makes the result of SignUpOrInAsync the answer, which decides whether the
            // update runs.
            if (!isSignedIn)
            {
                this.logger.Debug("User is not signed in, ask if he wants to sign in.");
                var title = translationProvider.GetApplicationTranslation("Alert_UpdatedRequiresSignIn_Title");
                var message = translationProvider.GetApplicationTranslation("Alert_UpdatedRequiresSignIn_Message");
                var acceptText = translationProvider.GetApplicationTranslation("Alert_UpdatedRequiresSignIn_Accept");
                var cancelText = translationProvider.GetApplicationTranslation("Alert_UpdatedRequiresSignIn_Cancel");

                if (await userDialogService.ConfirmAsync(message, title, acceptText, cancelText).ConfigureAwait(false))
                {
                    isSignedIn = await userSessionService.SignUpOrInAsync().ConfigureAwait(false);
                }
            }

            return isSignedIn;
        }
    }
}
