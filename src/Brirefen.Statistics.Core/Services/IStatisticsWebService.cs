/*
 * Client for the statistics API: statistics, headers, groupings, unit formats, enum orderings,
 * definitions and app configuration. Results come wrapped in HttpRequestResult, except
 * GetLastUpdatesAsync, which returns LastUpdates directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Services
{
    public interface IStatisticsWebService
    {
        /// <summary>
        /// Unlike the services client, updatedAfter is a required DateTime here, not a nullable
        /// one.
        /// </summary>
        Task<HttpRequestResult<IList<Statistic>>> GetStatisticsAsync(DateTime updatedAfter, string accessToken);

        /// <summary>
        /// The compressed stream pairs with IStatisticsZipFileHandler, which reads a Stream into a
        /// Statistic list.
        /// </summary>
        Task<HttpRequestResult<Stream>> GetStatisticsCompressedAsync(DateTime updatedAfter, string accessToken);

        /// <summary>
        /// Headers are the only data call here that takes no access token.
        /// </summary>
        Task<HttpRequestResult<IList<StatisticHeader>>> GetStatisticHeadersAsync(DateTime updatedAfter);

        Task<HttpRequestResult<IList<MaterialStateGrouping>>> GetMaterialStateGroupingsAsync(string accessToken);

        Task<HttpRequestResult<IList<ProcessSequence>>> GetProcessSequencesAsync(string accessToken);

        Task<HttpRequestResult<IList<CharacteristicUnitFormat>>> GetCharacteristicUnitFormatsAsync(string accessToken);

        Task<HttpRequestResult<IList<MaterialStateGroupUnitFormat>>> GetMaterialStateGroupUnitFormatsAsync(string accessToken);

        Task<HttpRequestResult<IList<BrirefenProductCharacteristicGrouping>>> GetUserProductCharacteristicGroupingsAsync(string accessToken);

        Task<HttpRequestResult<DomainModelEnumOrdering>> GetDomainModelEnumOrderingAsync(string accessToken);

        Task<HttpRequestResult<IList<DimensionDefinitionEntry>>> GetDimensionDefinitionsAsync(string accessToken);

        Task<HttpRequestResult<DomainModelEnums>> GetDomainModelEnumsAsync(string accessToken);

        Task<HttpRequestResult<AppConfiguration>> GetAppConfigurationAsync(string accessToken);

        /// <summary>
        /// Takes no token and has no HttpRequestResult wrapper.
        /// </summary>
        Task<LastUpdates> GetLastUpdatesAsync();
    }
}
