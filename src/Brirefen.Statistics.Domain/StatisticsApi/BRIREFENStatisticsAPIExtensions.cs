using Microsoft.Rest;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Domain.StatisticsApi {
    /// <summary>
    /// Synchronous and asynchronous wrappers over IUSTERStatisticsAPI. Each pair forwards to the
    /// matching WithHttpMessagesAsync call and returns only the response Body. Status codes and
    /// headers never reach callers of these methods, so use the WithHttpMessages form where they
    /// are needed.
    /// </summary>
    public static class BRIREFENStatisticsAPIExtensions {

        /// <summary>
        /// Call this endpoint to get all enumeration objects defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// DomainModelEnums.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static DomainModelEnums GetEnumerations(this IUSTERStatisticsAPI operations)
        {
            // This blocks the calling thread until the async call finishes.
            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException, so callers catch the same types as with the async form. This
            // overload takes no cancellation token, so the request cannot be cancelled from here.
            return operations.GetEnumerationsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get all enumeration objects defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// DomainModelEnums.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<DomainModelEnums> GetEnumerationsAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // ConfigureAwait(false) means the rest of this method does not resume on the caller's
            // synchronization context. The token is passed by name so it binds to
            // cancellationToken and not to an optional parameter placed before it. The using block
            // disposes the response as soon as control leaves it.
            using (var _result = await operations.GetEnumerationsWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                // Body is read before the response is disposed. The response wrapper itself must
                // not be returned or kept, since it is disposed as the block exits.
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get enumerations and its intended ordering hints.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// DomainModelEnumOrdering.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static DomainModelEnumOrdering GetEnumerationOrder(this IUSTERStatisticsAPI operations)
        {
            // Same blocking pattern as GetEnumerations: it takes no token and rethrows the
            // original exception.
            return operations.GetEnumerationOrderAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get enumerations and its intended ordering hints.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// DomainModelEnumOrdering.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<DomainModelEnumOrdering> GetEnumerationOrderAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Same as GetEnumerationsAsync: the response is disposed after Body is read, and the
            // continuation is not tied to the caller's context.
            using (var _result = await operations.GetEnumerationOrderWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get material state groupings defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// MaterialStateGrouping.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<MaterialStateGrouping> GetMaterialStateGroupings(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetMaterialStateGroupingsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get material state groupings defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// MaterialStateGrouping.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<MaterialStateGrouping>> GetMaterialStateGroupingsAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized list is returned; the response is disposed on leaving the
            // block.
            using (var _result = await operations.GetMaterialStateGroupingsWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get process sequences defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// ProcessSequence.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<ProcessSequence> GetProcessSequences(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetProcessSequencesAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get process sequences defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// ProcessSequence.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<ProcessSequence>> GetProcessSequencesAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized list is returned; the response is disposed on leaving the
            // block.
            using (var _result = await operations.GetProcessSequencesWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get brirefen product characteristic groupings defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// BrirefenProductCharacteristicGrouping.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<BrirefenProductCharacteristicGrouping> GetBrirefenProductCharacteristicGroupings(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetBrirefenProductCharacteristicGroupingsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get brirefen product characteristic groupings defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// BrirefenProductCharacteristicGrouping.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<BrirefenProductCharacteristicGrouping>> GetBrirefenProductCharacteristicGroupingsAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized list is returned; the response is disposed on leaving the
            // block.
            using (var _result = await operations.GetBrirefenProductCharacteristicGroupingsWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get units of characteristics defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// CharacteristicUnitFormat.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<CharacteristicUnitFormat> GetCharacteristicUnitFormats(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetCharacteristicUnitFormatsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get units of characteristics defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// CharacteristicUnitFormat.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<CharacteristicUnitFormat>> GetCharacteristicUnitFormatsAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized list is returned; the response is disposed on leaving the
            // block.
            using (var _result = await operations.GetCharacteristicUnitFormatsWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get units of material state groups defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// MaterialStateGroupUnitFormat.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<MaterialStateGroupUnitFormat> GetMaterialStateGroupUnitFormats(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetMaterialStateGroupUnitFormatsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get units of material state groups defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// MaterialStateGroupUnitFormat.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<MaterialStateGroupUnitFormat>> GetMaterialStateGroupUnitFormatsAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized list is returned; the response is disposed on leaving the
            // block.
            using (var _result = await operations.GetMaterialStateGroupUnitFormatsWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get dimension definitions defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// DimensionDefinitionEntry.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<DimensionDefinitionEntry> GetDimensionDefinitions(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetDimensionDefinitionsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get dimension definitions defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// DimensionDefinitionEntry.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<DimensionDefinitionEntry>> GetDimensionDefinitionsAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized list is returned; the response is disposed on leaving the
            // block.
            using (var _result = await operations.GetDimensionDefinitionsWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get values for configuring the app.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// AppConfiguration.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static AppConfiguration GetAppConfiguration(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the configuration arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetAppConfigurationAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get values for configuring the app.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// AppConfiguration.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<AppConfiguration> GetAppConfigurationAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized configuration is returned. Nothing here caches it, so each
            // call makes a new request.
            using (var _result = await operations.GetAppConfigurationWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Returns detected statistics and editions updates
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// LastUpdates.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        /// <param name='statisticsEditionId'>
        /// Gets or sets Identifier of edition
        /// </param>
        public static LastUpdates GetLastUpdates(this IUSTERStatisticsAPI operations, string statisticsEditionId = default(string))
        {
            // statisticsEditionId defaults to null and is forwarded unchanged. This wrapper never
            // picks an edition itself.
            return operations.GetLastUpdatesAsync(statisticsEditionId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns detected statistics and editions updates
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// LastUpdates.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='statisticsEditionId'>
        /// Gets or sets Identifier of edition
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<LastUpdates> GetLastUpdatesAsync(this IUSTERStatisticsAPI operations, string statisticsEditionId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The edition id is passed by position and the token by name, matching the order of
            // the WithHttpMessages signature.
            using (var _result = await operations.GetLastUpdatesWithHttpMessagesAsync(statisticsEditionId, cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get all statistic details.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// Statistic.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        /// <param name='updatedAfter'>
        /// consider statistics updated after this date and time
        /// </param>
        /// <param name='statisticsEditionId'>
        /// If specified only this edition will be returned. Defaults to
        /// configured default.
        /// </param>
        public static IList<Statistic> GetRed(this IUSTERStatisticsAPI operations, System.DateTime? updatedAfter = default(System.DateTime?), string statisticsEditionId = default(string))
        {
            // Both filters are optional and are forwarded unchanged; null leaves that filter to
            // the API. The order here is updatedAfter then statisticsEditionId, the reverse of
            // GetRedCompressed.
            return operations.GetRedAsync(updatedAfter, statisticsEditionId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get all statistic details.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// Statistic.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='updatedAfter'>
        /// consider statistics updated after this date and time
        /// </param>
        /// <param name='statisticsEditionId'>
        /// If specified only this edition will be returned. Defaults to
        /// configured default.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<Statistic>> GetRedAsync(this IUSTERStatisticsAPI operations, System.DateTime? updatedAfter = default(System.DateTime?), string statisticsEditionId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // This keeps the same argument order as GetRed. A positional call that swaps the two
            // does not compile, because one is DateTime? and the other is string.
            using (var _result = await operations.GetRedWithHttpMessagesAsync(updatedAfter, statisticsEditionId, cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get single statistic details.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// Statistic.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        /// <param name='statisticIdentification'>
        /// the statistic identification which is unique on a specific edition.
        /// Filter without version and product, then we get all versions and
        /// products.If we want merge statistics from different arrays the
        /// products.
        /// </param>
        public static Statistic GetRedSingleStatistic(this IUSTERStatisticsAPI operations, string statisticIdentification)
        {
            // statisticIdentification has no default, so every call must supply it. It is
            // forwarded unchanged, without any trimming or check.
            return operations.GetRedSingleStatisticAsync(statisticIdentification).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get single statistic details.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// Statistic.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='statisticIdentification'>
        /// the statistic identification which is unique on a specific edition.
        /// Filter without version and product, then we get all versions and
        /// products.If we want merge statistics from different arrays the
        /// products.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<Statistic> GetRedSingleStatisticAsync(this IUSTERStatisticsAPI operations, string statisticIdentification, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The identification is passed by position and the token by name. Only the single
            // Statistic body is returned.
            using (var _result = await operations.GetRedSingleStatisticWithHttpMessagesAsync(statisticIdentification, cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get all statistic headers.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// StatisticHeader.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        /// <param name='updatedAfter'>
        /// consider statistics updated after this date and time
        /// </param>
        /// <param name='statisticsEditionId'>
        /// If specified only this edition will be returned. Defaults to
        /// configured default.
        /// </param>
        public static IList<StatisticHeader> GetRedHeaders(this IUSTERStatisticsAPI operations, System.DateTime? updatedAfter = default(System.DateTime?), string statisticsEditionId = default(string))
        {
            // Takes the same filters as GetRed, in the same order, and forwards them unchanged.
            return operations.GetRedHeadersAsync(updatedAfter, statisticsEditionId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get all statistic headers.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// StatisticHeader.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='updatedAfter'>
        /// consider statistics updated after this date and time
        /// </param>
        /// <param name='statisticsEditionId'>
        /// If specified only this edition will be returned. Defaults to
        /// configured default.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<StatisticHeader>> GetRedHeadersAsync(this IUSTERStatisticsAPI operations, System.DateTime? updatedAfter = default(System.DateTime?), string statisticsEditionId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized header list is returned; the response is disposed on leaving
            // the block.
            using (var _result = await operations.GetRedHeadersWithHttpMessagesAsync(updatedAfter, statisticsEditionId, cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Get the definition of chapters defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// Chapter.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static IList<Chapter> GetRedChapters(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the chapter list arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetRedChaptersAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Get the definition of chapters defined in backend.
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// Chapter.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<IList<Chapter>> GetRedChaptersAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized chapter list is returned; the response is disposed on leaving
            // the block.
            using (var _result = await operations.GetRedChaptersWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Get compressed statistics
        /// </summary>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        /// <param name='statisticsEditionId'>
        /// If specified only this edition will be returned. Defaults to
        /// configured default.
        /// </param>
        /// <param name='updatedAfter'>
        /// consider statistics updated after this date and time
        /// </param>
        /// <param name='statisticsPerFile'>
        /// Maximum number of statistics per file
        /// </param>
        public static string GetRedCompressed(this IUSTERStatisticsAPI operations, string statisticsEditionId = default(string), System.DateTime? updatedAfter = default(System.DateTime?), int? statisticsPerFile = default(int?))
        {
            // The argument order differs from GetRed: edition id first, then updatedAfter, then
            // statisticsPerFile. A null statisticsPerFile is forwarded as is, leaving the per-file
            // limit to the API.
            return operations.GetRedCompressedAsync(statisticsEditionId, updatedAfter, statisticsPerFile).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Get compressed statistics
        /// </summary>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='statisticsEditionId'>
        /// If specified only this edition will be returned. Defaults to
        /// configured default.
        /// </param>
        /// <param name='updatedAfter'>
        /// consider statistics updated after this date and time
        /// </param>
        /// <param name='statisticsPerFile'>
        /// Maximum number of statistics per file
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<string> GetRedCompressedAsync(this IUSTERStatisticsAPI operations, string statisticsEditionId = default(string), System.DateTime? updatedAfter = default(System.DateTime?), int? statisticsPerFile = default(int?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The string body is passed through as received; nothing here decompresses or parses
            // it.
            using (var _result = await operations.GetRedCompressedWithHttpMessagesAsync(statisticsEditionId, updatedAfter, statisticsPerFile, cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint and it returns an HTTP 200 if application is
        /// responding.  If application is not running, then no HTTP response is
        /// send back to requester.
        /// </summary>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static bool? GetIsAlive(this IUSTERStatisticsAPI operations)
        {
            // Returns bool? because Body is nullable. A null result means the response carried no
            // value, which is not the same as false.
            return operations.GetIsAliveAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint and it returns an HTTP 200 if application is
        /// responding.  If application is not running, then no HTTP response is
        /// send back to requester.
        /// </summary>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<bool?> GetIsAliveAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Body is returned as is, with no check for null.
            using (var _result = await operations.GetIsAliveWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to get version of src code running.
        /// </summary>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static string GetVersion(this IUSTERStatisticsAPI operations)
        {
            // Blocks until the version string arrives. It takes no token and rethrows the original
            // exception.
            return operations.GetVersionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to get version of src code running.
        /// </summary>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<string> GetVersionAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The version string is returned unchanged and is not parsed.
            using (var _result = await operations.GetVersionWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// Call this endpoint to authorize
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// TokenInfo.cs
        /// </remarks>
        /// <param name="operations">
        /// The operations group for this extension method.
        /// </param>
        public static TokenInfo GetAuthorize(this IUSTERStatisticsAPI operations)
        {
            // Returns the TokenInfo body only. This wrapper does not store or reuse the token.
            return operations.GetAuthorizeAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Call this endpoint to authorize
        /// </summary>
        /// <remarks>
        /// Defined in:
        /// TokenInfo.cs
        /// </remarks>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<TokenInfo> GetAuthorizeAsync(this IUSTERStatisticsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The response is disposed after Body is read; the token information survives only in
            // the returned object.
            using (var _result = await operations.GetAuthorizeWithHttpMessagesAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
