using System;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Utils
{
    /// <summary>
    /// Logs and tracks the exceptions of the data access (the metrics come late: they use the data access themselves).
    /// </summary>
    public class DataAccessExceptionLogger : IDataAccessExceptionLogger
    {
        private readonly ILogger logger;
        /// <summary>
        /// Lazy, so IMetrics is resolved only at the first exception, after the data access that it
        /// needs is built.
        /// </summary>
        private readonly Lazy<IMetrics> metrics;

        public DataAccessExceptionLogger(ILoggerFactory loggerFactory, Lazy<IMetrics> metrics)
        {
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Guard.ArgumentNotNull(metrics, nameof(metrics));

            this.logger = loggerFactory.CreateLogger(GetType());
            this.metrics = metrics;
        }

        public void LogException(Exception exception)
        {
            logger.Exception(exception, "Data access failed.");
            // The exception is logged before tracking, so the log entry is written even if
            // tracking throws.
            metrics.Value.TrackException(exception);
        }
    }
}
