/*
 * Turns each app action into one IMetrics call with a fixed event or metric name and string
 * properties, so every caller reports the same names and keys. Events go through Event, which
 * packs key/value tuples into a dictionary. Durations go through Metric, which sends milliseconds
 * and an optional page property. Values that are not strings become text here: enums by ToString,
 * counts in the invariant culture, and cultures as two-letter codes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Required;

namespace Brirefen.Statistics
{
    /// <summary>The named events and metrics of the app, as <see cref="IMetrics.TrackEvent"/> and <see cref="IMetrics.TrackMetric"/> calls;
    /// in the namespace all of the app's code lies in, as its callers (Core and Mobile) import no common one.</summary>
    public static class MetricsExtensions
    {
        public static void TrackFilterEvent(this IMetrics metrics, EFilterType filterType, string value) => Event(metrics, "Filter", ("FilterType", filterType.ToString()), ("Value", value));

        public static void TrackFaqSearchEvent(this IMetrics metrics, string searchText) => Event(metrics, "FaqSearch", ("SearchText", searchText));

        /// <summary>
        /// string.Join uses a comma with no space, and an empty sequence gives an empty string.
        /// </summary>
        public static void TrackSelectedCharacteristicEvent(this IMetrics metrics, IEnumerable<string> characteristics) => Event(metrics, "SelectedCharacteristic", ("Characteristics", string.Join(",", characteristics)));

        /// <summary>
        /// Each blend becomes the text "YarnMaterial BlendPercentage% RawMaterialProcessType
        /// Operator FinenessDtex", and the blends are joined with commas. A null part leaves an
        /// empty gap between two spaces.
        /// </summary>
        public static void TrackSelectedMaterialBlendEvent(this IMetrics metrics, IEnumerable<MaterialBlendFilterItem> materialBlends) =>
            Event(metrics, "SelectedMaterialBlend", ("MaterialBlends", string.Join(",", materialBlends.Select(c => $"{c.YarnMaterial} {c.BlendPercentage}% {c.RawMaterialProcessType} {c.Operator} {c.FinenessDtex}"))));

        public static void TrackShowReportEvent(this IMetrics metrics) => Event(metrics, "ShowReport");

        /// <summary>
        /// InvariantCulture keeps the text of the number independent of the device culture.
        /// </summary>
        public static void TrackShowResultsEvent(this IMetrics metrics, EViewMode viewMode, int numberOfResults) => Event(metrics, "ShowResults", ("ViewMode", viewMode.ToString()), ("NumberOfResults", numberOfResults.ToString(CultureInfo.InvariantCulture)));

        public static void TrackViewModeChangedEvent(this IMetrics metrics, EViewMode viewMode) => Event(metrics, "ViewModeChanged", ("ViewMode", viewMode.ToString()));

        public static void TrackUserLoggedInEvent(this IMetrics metrics, string userId, string userName) => Event(metrics, "UserLoggedIn", ("UserId", userId), ("UserName", userName));

        public static void TrackUserLoggedOutEvent(this IMetrics metrics) => Event(metrics, "UserLoggedOut");

        /// <summary>
        /// Only the language part is sent, so a culture of de-CH gives de.
        /// </summary>
        public static void TrackLanguageChangedEvent(this IMetrics metrics, CultureInfo cultureInfo) => Event(metrics, "LanguageChanged", ("Language", cultureInfo.TwoLetterISOLanguageName));

        /// <summary>Records the exception as an event (called from IMetrics.TrackException itself, so it must not call it).</summary>
        public static void TrackException(this IMetrics metrics, Exception exception) => Event(metrics, "Exception", ("Type", exception.GetType().FullName), ("Message", exception.Message));

        public static void TrackPageLoadDurationMetric(this IMetrics metrics, TimeSpan duration, string pageName) => Metric(metrics, "PageLoadDuration", duration, pageName);

        public static void TrackViewVisitDurationMetric(this IMetrics metrics, TimeSpan duration, string pageName) => Metric(metrics, "ViewVisitDuration", duration, pageName);

        public static void TrackSynchronisationDurationMetric(this IMetrics metrics, TimeSpan duration) => Metric(metrics, "SynchronisationDuration", duration, null);

        /// <summary>
        /// ToDictionary throws on duplicate keys, and the fixed keys above are never repeated
        /// within a call. With no tuples, an empty dictionary is sent, not null.
        /// </summary>
        private static void Event(IMetrics metrics, string eventName, params (string Key, string Value)[] properties)
        {
            metrics.TrackEvent(eventName, properties.ToDictionary(c => c.Key, c => c.Value));
        }

        /// <summary>
        /// Sends duration.TotalMilliseconds, so 1.5 seconds becomes 1500. A null pageName sends no
        /// properties at all rather than an empty Page entry.
        /// </summary>
        private static void Metric(IMetrics metrics, string metricName, TimeSpan duration, string pageName)
        {
            metrics.TrackMetric(metricName, duration.TotalMilliseconds, pageName == null ? null : new Dictionary<string, string> { { "Page", pageName } });
        }
    }
}
