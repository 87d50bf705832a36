/*
 * Declares the Statistics API operations that BRIREFENStatisticsAPI implements: configuration
 * lookups, last-update markers, the red statistics with their headers, chapters and compressed
 * form, and server status. Each operation returns a task of HttpOperationResponse typed with its
 * body model and ends with optional custom headers and a cancellation token. The defaults declared
 * here take effect only for calls made through this interface, because the implementing class
 * declares none.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Domain.StatisticsApi.Models;
    using Microsoft.Rest;
    using Headers = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

    /// <summary>
    /// Operations of the Statistics API (<see cref="BRIREFENStatisticsAPIExtensions"/> describes each).
    /// </summary>
    public interface IUSTERStatisticsAPI
    {
        /// <summary>
        /// The nine configuration getters down to GetAppConfiguration take nothing besides headers
        /// and token, and each maps to a fixed route under api/v1/configuration.
        /// </summary>
        Task<HttpOperationResponse<DomainModelEnums>> GetEnumerationsWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<DomainModelEnumOrdering>> GetEnumerationOrderWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<MaterialStateGrouping>>> GetMaterialStateGroupingsWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<ProcessSequence>>> GetProcessSequencesWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<BrirefenProductCharacteristicGrouping>>> GetBrirefenProductCharacteristicGroupingsWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<CharacteristicUnitFormat>>> GetCharacteristicUnitFormatsWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<MaterialStateGroupUnitFormat>>> GetMaterialStateGroupUnitFormatsWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<DimensionDefinitionEntry>>> GetDimensionDefinitionsWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<AppConfiguration>> GetAppConfigurationWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Leaving statisticsEditionId null omits it from the query entirely.
        /// </summary>
        Task<HttpOperationResponse<LastUpdates>> GetLastUpdatesWithHttpMessagesAsync(string statisticsEditionId = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Both filters may be left null, in which case the request to api/v1/red/statistics
        /// carries no query at all.
        /// </summary>
        Task<HttpOperationResponse<IList<Statistic>>> GetRedWithHttpMessagesAsync(DateTime? updatedAfter = null, string statisticsEditionId = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// statisticIdentification is the only required string of this interface; it has no default
        /// and becomes a path segment.
        /// </summary>
        Task<HttpOperationResponse<Statistic>> GetRedSingleStatisticWithHttpMessagesAsync(string statisticIdentification, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Takes the same two optional filters as GetRed.
        /// </summary>
        Task<HttpOperationResponse<IList<StatisticHeader>>> GetRedHeadersWithHttpMessagesAsync(DateTime? updatedAfter = null, string statisticsEditionId = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Needs no arguments besides headers and token.
        /// </summary>
        Task<HttpOperationResponse<IList<Chapter>>> GetRedChaptersWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// the statistics as a zip of JSON files (<paramref name="statisticsPerFile"/> each), base64 in a JSON string
        /// </summary>
        Task<HttpOperationResponse<string>> GetRedCompressedWithHttpMessagesAsync(string statisticsEditionId = null, DateTime? updatedAfter = null, int? statisticsPerFile = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The three status operations each call a fixed route and differ only in body type:
        /// nullable bool, string and TokenInfo.
        /// </summary>
        Task<HttpOperationResponse<bool?>> GetIsAliveWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<string>> GetVersionWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<TokenInfo>> GetAuthorizeWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
