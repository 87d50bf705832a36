/*
 * Telemetry contract. MetricsExtensions wraps TrackEvent and TrackMetric with fixed event names
 * and keys.
 */
using System;
using System.Collections.Generic;

namespace Brirefen.Statistics.Core.Contract.Required
{
    /// <summary>Telemetry, given by the platform side.</summary>
    public interface IMetrics
    {
        void Initialize();

        void TrackPageView(string pageName);

        /// <summary>
        /// MetricsExtensions fills properties and leaves metrics at its null default.
        /// </summary>
        void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);

        void TrackMetric(string metricName, double value, IDictionary<string, string> properties = null);

        void TrackException(Exception exception, bool isUnhandledException = false);
    }
}
