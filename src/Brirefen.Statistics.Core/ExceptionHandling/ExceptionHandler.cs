/*
 * Routes process-wide unhandled exceptions and unobserved task exceptions to the injected strategy
 * through Handle, once RegisterForExceptions has subscribed to both events.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.ExceptionHandling;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.ExceptionHandling
{
    /// <summary>
    /// Hands the unhandled exceptions of the app domain and of unobserved tasks to the exception handling strategy.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        private readonly IExceptionHandlingStrategy exceptionHandlingStrategy;

        public ExceptionHandler(IExceptionHandlingStrategy exceptionHandlingStrategy)
        {
            Guard.ArgumentNotNull(exceptionHandlingStrategy, nameof(exceptionHandlingStrategy));
            this.exceptionHandlingStrategy = exceptionHandlingStrategy;
        }

        /// <summary>
        /// Each call subscribes two new handlers, so calling it twice runs the strategy twice for
        /// each exception.
        /// </summary>
        public void RegisterForExceptions()
        {
            // The result of Handle is dropped here, because UnhandledExceptionEventArgs has no way
            // to mark the exception as handled.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Handle((Exception)e.ExceptionObject);
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                // Only a true result marks the task exception as observed. A false result leaves
                // it to the runtime's unobserved-exception policy.
                if (Handle(e.Exception))
                {
                    e.SetObserved();
                }
            };
        }

        private bool Handle(Exception exception)
        {
            return AsyncHelper.RunSync(() => exceptionHandlingStrategy.HandleException(exception));
        }
    }
}
