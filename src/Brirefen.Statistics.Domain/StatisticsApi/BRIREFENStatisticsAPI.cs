/*
 * Implements the Statistics API client as one-line calls of the shared RestApiClient.SendAsync,
 * each naming the HTTP verb, a route relative to BaseUri and an anonymous object of parameters.
 * SendAsync skips null properties. A property goes into the route when the route has a matching
 * {name} placeholder; otherwise name=value is appended to the query. SendAsync then deserializes
 * the JSON answer into the declared type. Every operation here is a GET with no body. The methods
 * declare no parameter defaults, so the interface's defaults apply only to calls made through
 * IUSTERStatisticsAPI.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Domain.StatisticsApi.Models;
    using Brirefen.Statistics.Domain.Util;
    using Microsoft.Rest;
    using Headers = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

    /// <summary>
    /// Client of the Statistics API: each operation's verb, route and query.
    /// </summary>
    public class BRIREFENStatisticsAPI : RestApiClient<BRIREFENStatisticsAPI>, IUSTERStatisticsAPI
    {
        /// <summary>
        /// initializes a new client for the Statistics API at <paramref name="baseUri"/>
        /// </summary>
        public BRIREFENStatisticsAPI(Uri baseUri) : base(baseUri)
        {
        }

        /// <summary>
        /// Passing null parameters sends no query; customHeaders may be null, which SendAsync
        /// treats as no extra headers.
        /// </summary>
        public Task<HttpOperationResponse<DomainModelEnums>> GetEnumerationsWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<DomainModelEnums>("GET", "api/v1/configuration/enumerations", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<DomainModelEnumOrdering>> GetEnumerationOrderWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<DomainModelEnumOrdering>("GET", "api/v1/configuration/enumerations/order", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<MaterialStateGrouping>>> GetMaterialStateGroupingsWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<MaterialStateGrouping>>("GET", "api/v1/configuration/materialstategroupings", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<ProcessSequence>>> GetProcessSequencesWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<ProcessSequence>>("GET", "api/v1/configuration/processsequences", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<BrirefenProductCharacteristicGrouping>>> GetBrirefenProductCharacteristicGroupingsWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<BrirefenProductCharacteristicGrouping>>("GET", "api/v1/configuration/brirefenproductcharacteristicgroupings", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<CharacteristicUnitFormat>>> GetCharacteristicUnitFormatsWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<CharacteristicUnitFormat>>("GET", "api/v1/configuration/characteristicunitformats", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<MaterialStateGroupUnitFormat>>> GetMaterialStateGroupUnitFormatsWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<MaterialStateGroupUnitFormat>>("GET", "api/v1/configuration/materialstategroupunitformats", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<DimensionDefinitionEntry>>> GetDimensionDefinitionsWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<DimensionDefinitionEntry>>("GET", "api/v1/configuration/dimensiondefinitions", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<AppConfiguration>> GetAppConfigurationWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<AppConfiguration>("GET", "api/v1/configuration/app", null, customHeaders, cancellationToken);

        /// <summary>
        /// A null statisticsEditionId is dropped, so the request goes to api/v1/lastupdates with no
        /// query; with "e1" it goes to api/v1/lastupdates?statisticsEditionId=e1.
        /// </summary>
        public Task<HttpOperationResponse<LastUpdates>> GetLastUpdatesWithHttpMessagesAsync(string statisticsEditionId, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<LastUpdates>("GET", "api/v1/lastupdates", new { statisticsEditionId }, customHeaders, cancellationToken);

        /// <summary>
        /// Each non-null filter becomes a query parameter. A DateTime updatedAfter is written by
        /// Json.NET with UTC handling, its quotes are trimmed and it is URI-escaped, so its colons
        /// arrive as %3A.
        /// </summary>
        public Task<HttpOperationResponse<IList<Statistic>>> GetRedWithHttpMessagesAsync(DateTime? updatedAfter, string statisticsEditionId, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<Statistic>>("GET", "api/v1/red/statistics", new { updatedAfter, statisticsEditionId }, customHeaders, cancellationToken);

        /// <summary>
        /// statisticIdentification fills the route placeholder instead of the query, escaped by
        /// Uri.EscapeDataString, so an id containing a slash becomes %2F and stays one path
        /// segment.
        /// </summary>
        public Task<HttpOperationResponse<Statistic>> GetRedSingleStatisticWithHttpMessagesAsync(string statisticIdentification, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<Statistic>("GET", "api/v1/red/statistics/{statisticIdentification}", new { statisticIdentification }, customHeaders, cancellationToken);

        /// <summary>
        /// Builds the same filters and query as GetRed, but the answer is deserialized as headers
        /// rather than full statistics.
        /// </summary>
        public Task<HttpOperationResponse<IList<StatisticHeader>>> GetRedHeadersWithHttpMessagesAsync(DateTime? updatedAfter, string statisticsEditionId, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<StatisticHeader>>("GET", "api/v1/red/headers", new { updatedAfter, statisticsEditionId }, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<Chapter>>> GetRedChaptersWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<Chapter>>("GET", "api/v1/red/chapters", null, customHeaders, cancellationToken);

        /// <summary>
        /// statisticsPerFile is not a string, so it is JSON-serialized. Edition "e1", no
        /// updatedAfter and 50 per file give the query parameters statisticsEditionId=e1 and
        /// statisticsPerFile=50. The body is deserialized as one JSON string.
        /// </summary>
        public Task<HttpOperationResponse<string>> GetRedCompressedWithHttpMessagesAsync(string statisticsEditionId, DateTime? updatedAfter, int? statisticsPerFile, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<string>("GET", "api/v1/red/compressed", new { statisticsEditionId, updatedAfter, statisticsPerFile }, customHeaders, cancellationToken);

        /// <summary>
        /// A JSON true or false becomes the nullable bool; a failing status throws
        /// HttpOperationException from SendAsync rather than yielding false.
        /// </summary>
        public Task<HttpOperationResponse<bool?>> GetIsAliveWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<bool?>("GET", "api/v1/isalive", null, customHeaders, cancellationToken);

        /// <summary>
        /// The version arrives as a JSON string and is deserialized into the plain string body.
        /// </summary>
        public Task<HttpOperationResponse<string>> GetVersionWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<string>("GET", "api/v1/version", null, customHeaders, cancellationToken);

        /// <summary>
        /// An answer that does not deserialize into TokenInfo makes SendAsync throw
        /// SerializationException after disposing the response.
        /// </summary>
        public Task<HttpOperationResponse<TokenInfo>> GetAuthorizeWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<TokenInfo>("GET", "api/v1/authorize", null, customHeaders, cancellationToken);
    }
}
