/*
 * Handles an exception by logging it, sending it to metrics and then showing a translated alert to
 * the user. HandleException returns false whatever the alert does.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.ExceptionHandling;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.ExceptionHandling.ExceptionHandlingStrategies
{
    public class TracingExceptionHandlingStrategy : IExceptionHandlingStrategy
    {
        private readonly ILogger logger;
        private readonly IMetrics metrics;
        private readonly IUserDialogService userDialogService;
        private readonly ITranslationProvider translationProvider;

        public TracingExceptionHandlingStrategy(
            ILoggerFactory loggerFactory,
            IMetrics metrics,
            IUserDialogService userDialogService,
            ITranslationProvider translationProvider)
        {
            logger = loggerFactory.CreateLogger(GetType());
            this.metrics = metrics;
            this.userDialogService = userDialogService;
            this.translationProvider = translationProvider;
        }

        public async Task<bool> HandleException(Exception exception)
        {
            // Logging and tracking run before the alert, so the exception is recorded even if
            // showing the dialog fails.
            logger.Exception(exception, string.Empty);
            metrics.TrackException(exception, true);

            try
            {
                // The three translation lookups are evaluated inside the try, so a failure there
                // is swallowed just like a failing alert.
                await userDialogService.AlertAsync(
                    translationProvider.GetApplicationTranslation(ApplicationTranslationKeys.UnhandledExceptionAlertMessage),
                    translationProvider.GetApplicationTranslation(ApplicationTranslationKeys.UnhandledExceptionAlertTitle),
                    translationProvider.GetApplicationTranslation(ApplicationTranslationKeys.UnhandledExceptionAlertOkButtonText)).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // a failing alert must not raise a new unhandled exception
            }

            // Returned on every path that reaches this point, including after a caught alert
            // failure.
            return false;
        }
    }
}
