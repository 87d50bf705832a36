using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Rest;

using Brirefen.Statistics.Domain.StatisticsApi;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Domain.Extensions
{
    /// <summary>
    /// Wraps the IUSTERStatisticsAPI calls so callers get only the response body. Each method
    /// disposes the HttpOperationResponse, which releases the HTTP request and response messages.
    /// The body was already deserialized and stays usable afterwards.
    /// </summary>
    public static class BrirefenStatisticsApiExtensions
    {
        #region public data access methods - API - update red

        /// <summary>
        /// Method to get the statistic headers from the API defined by the parameters.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="updatedAfter">The timestamp the headers shall be greater.</param>
        /// <param name="statisticsEditionId">The edition identifier the headers shall be part of.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>Header of the query.</returns>
        public static async Task<IList<StatisticHeader>> GetRedStatisticHeadersAsync(
            this IUSTERStatisticsAPI operations, DateTime updatedAfter, string statisticsEditionId = null,
            Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<StatisticHeader>> result = await operations.GetRedHeadersWithHttpMessagesAsync(updatedAfter,
                statisticsEditionId, customHeaders, cancellationToken).ConfigureAwait(false);
            // Unlike the compressed variant, updatedAfter is required here, so this call cannot
            // request all headers.
            return result.Body;
        }

        /// <summary>
        /// Method to get the statistics from the API defined by the parameters.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="updatedAfter">The timestamp the headers shall be greater.</param>
        /// <param name="statisticsEditionId">The edition identifier the headers shall be part of.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>Statistics of the query.</returns>
        public static async Task<IList<Statistic>> GetRedStatisticsAsync(
            this IUSTERStatisticsAPI operations, DateTime updatedAfter, string statisticsEditionId = null,
            Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<Statistic>> result = await operations.GetRedWithHttpMessagesAsync(updatedAfter,
                statisticsEditionId, customHeaders, cancellationToken).ConfigureAwait(false);
            // Same filter as the header query, but returns the full statistics rather than only
            // their headers.
            return result.Body;
        }

        /// <summary>
        /// Method to get all the changed statistics in a GZIP compressed stream (BASE64) from the API
        /// filtered by the given parameters.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="statisticsEditionId">The edition identifier the headers shall be part of.</param>
        /// <param name="updatedAfter">The timestamp the headers shall be greater. If not set the query will request all statistics.</param>
        /// <param name="statisticsPerFile">Amount of statistics included in one file. Defaults to all.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>GZIP compressed (BASE64) statistic updates.</returns>
        public static async Task<Stream> GetRedStatisticsCompressedAsync(
            this IUSTERStatisticsAPI operations, string statisticsEditionId = null, DateTime? updatedAfter = null,
            int? statisticsPerFile = null, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Here the response is not disposed by a using; only the request is disposed below.
            // The body string is already read, so the returned stream does not depend on the
            // response.
            HttpOperationResponse<string> result = await operations.GetRedCompressedWithHttpMessagesAsync(statisticsEditionId,
                updatedAfter, statisticsPerFile, customHeaders, cancellationToken).ConfigureAwait(false);
            result.Request?.Dispose();
            // Convert.FromBase64String throws when the body is null or not valid base64. The
            // resulting stream still holds GZIP bytes that the caller must decompress. The caller
            // owns the stream and should dispose it.
            return new MemoryStream(Convert.FromBase64String(result.Body));
        }

        #endregion

        #region public data access methods - API - configuration

        /// <summary>
        /// Method to get the material state groupings from the configuration cache from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>The material state groupings from the configuration cache.</returns>
        public static async Task<IList<MaterialStateGrouping>> GetMaterialStateGroupingsAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<MaterialStateGrouping>> result =
                await operations.GetMaterialStateGroupingsWithHttpMessagesAsync(
                    customHeaders, cancellationToken).ConfigureAwait(false);
            // The caller receives the groupings list as deserialized from the response.
            return result.Body;
        }

        /// <summary>
        /// Method to get the process sequences from the configuration cache from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>The process sequences from the configuration cache.</returns>
        public static async Task<IList<ProcessSequence>> GetProcessSequencesAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<ProcessSequence>> result =
                await operations.GetProcessSequencesWithHttpMessagesAsync(
                    customHeaders, cancellationToken).ConfigureAwait(false);
            // A failed request surfaces as an exception from the generated operation, before this
            // line is reached.
            return result.Body;
        }

        /// <summary>
        /// Method to get the characteristic unit formats from the configuration cache from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>The characteristic unit formats from the configuration cache.</returns>
        public static async Task<IList<CharacteristicUnitFormat>> GetCharacteristicUnitFormatsAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<CharacteristicUnitFormat>> result =
                await operations.GetCharacteristicUnitFormatsWithHttpMessagesAsync(
                    customHeaders, cancellationToken).ConfigureAwait(false);
            // Same call pattern as the other configuration lookups; only the operation and the
            // result type differ.
            return result.Body;
        }

        /// <summary>
        /// Method to get the material state group unit formats from the configuration cache from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>The material state group unit formats from the configuration cache.</returns>
        public static async Task<IList<MaterialStateGroupUnitFormat>> GetMaterialStateGroupUnitFormatsAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<MaterialStateGroupUnitFormat>> result =
                await operations.GetMaterialStateGroupUnitFormatsWithHttpMessagesAsync(
                    customHeaders, cancellationToken).ConfigureAwait(false);
            // Yields the material state group unit formats as sent by the server.
            return result.Body;
        }

        /// <summary>
        /// Method to get the brirefen product characteristic groupings from the configuration cache from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>The brirefen product characteristic groupings from the configuration cache.</returns>
        public static async Task<IList<BrirefenProductCharacteristicGrouping>> GetUserProductCharacteristicGroupingsAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<BrirefenProductCharacteristicGrouping>> result =
                await operations.GetBrirefenProductCharacteristicGroupingsWithHttpMessagesAsync(
                    customHeaders, cancellationToken).ConfigureAwait(false);
            // The extension is named GetUserProductCharacteristicGroupingsAsync but calls
            // GetBrirefenProductCharacteristicGroupingsWithHttpMessagesAsync; callers find it
            // under the first name.
            return result.Body;
        }

        #endregion

        #region public data access methods - API - configuration domain model

        /// <summary>
        /// Method to get the domain model enumeration ordering from the cached configurations from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>Enumerations.</returns>
        public static async Task<DomainModelEnumOrdering> GetDomainModelEnumOrderingAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<DomainModelEnumOrdering> result =
                await operations.GetEnumerationOrderWithHttpMessagesAsync(customHeaders, cancellationToken).ConfigureAwait(false);
            // Returns a single ordering object rather than a list, unlike the configuration
            // lookups above.
            return result.Body;
        }

        /// <summary>
        /// Method to get the dimension definition from the cached configurations from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>Dimension definition.</returns>
        public static async Task<IList<DimensionDefinitionEntry>> GetDimensionDefinitionsAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<IList<DimensionDefinitionEntry>> result =
                await operations.GetDimensionDefinitionsWithHttpMessagesAsync(customHeaders, cancellationToken).ConfigureAwait(false);
            // Returns every dimension definition entry in one list; there is no filter parameter.
            return result.Body;
        }

        /// <summary>
        /// Method to get the domain model enumerations from the cached configurations from the API.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>Enumerations.</returns>
        public static async Task<DomainModelEnums> GetDomainModelEnumsAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<DomainModelEnums> result =
                await operations.GetEnumerationsWithHttpMessagesAsync(customHeaders, cancellationToken).ConfigureAwait(false);
            // Returns a single enumerations object, as GetDomainModelEnumOrderingAsync does for
            // the ordering.
            return result.Body;
        }

        #endregion

        #region public data access methods - API - configuration - app

        /// <summary>
        /// Method to get the configuration from the server with which the application shall configure itself.
        /// </summary>
        /// <param name="operations">The operations interface which should be used for the API calls.</param>
        /// <param name="customHeaders">Provides the possibility to extend the request header.</param>
        /// <param name="cancellationToken">The cancellation token which can be used to close the operation.</param>
        /// <returns>App configuration.</returns>
        public static async Task<AppConfiguration> GetAppConfigurationAsync(
            this IUSTERStatisticsAPI operations, Dictionary<string, List<string>> customHeaders = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using HttpOperationResponse<AppConfiguration> result =
                await operations.GetAppConfigurationWithHttpMessagesAsync(customHeaders, cancellationToken).ConfigureAwait(false);
            // The application configuration is returned as one object taken from the response
            // body.
            return result.Body;
        }

        #endregion
    }
}
