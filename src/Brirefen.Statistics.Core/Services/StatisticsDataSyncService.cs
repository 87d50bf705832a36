/*
 * Keeps locally stored statistics data in line with the statistics web service.
 * CheckForUpdatedStatisticsDataAsync first compares the stored sync date with the server's last
 * update date, and only if that is inconclusive does it compare the server's statistic headers
 * with the local ones. UpdateStatisticsDataAsync gets an access token and starts nine update
 * delegates together. Each delegate downloads one kind of data and writes it to its repository.
 * Only when all of them succeed is the stored sync date advanced. totalUpdateTasks and
 * updateTasksDone are shared between the update run and the progress events, and are reset at the
 * start of each run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// Reads from the web service and writes to several repositories; it does not hold downloaded
    /// data between calls, only the progress counters of the current update run.
    /// </summary>
    public class StatisticsDataSyncService : IStatisticsDataSyncService
    {
        private readonly IStatisticsWebService statisticsWebService;
        private readonly IDataSyncRepository dataSyncRepository;
        private readonly IStatisticsRepository statisticsRepository;
        private readonly IChartRepository chartRepository;
        private readonly ICharacteristicUnitFormatRepository characteristicUnitFormatRepository;
        private readonly IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository;
        private readonly IEnumOrderingRepository enumOrderingRepository;
        private readonly IEnumRepository enumRepository;
        private readonly IDimensionDefinitionRepository dimensionDefinitionRepository;
        private readonly IStatisticsApiEntityCleaner statisticsApiEntityCleaner;
        private readonly IStatisticAndChartSeparator statisticAndChartSeparator;
        private readonly IUserSessionService userSessionService;
        private readonly IStatisticsZipFileHandler statisticsZipFileHandler;
        private readonly IDateTime dateTime;
        private readonly ILastUpdateService lastUpdateService;
        private readonly IUnitProvider unitProvider;
        private readonly ILogger logger;
        /// <summary>
        /// Number of update delegates in the current run, set before any of them starts and used as
        /// the total in every progress event.
        /// </summary>
        private int totalUpdateTasks;
        /// <summary>
        /// Count of finished update delegates, reset to zero per run and only advanced atomically
        /// in RaiseUpdateProgress.
        /// </summary>
        private int updateTasksDone;

        /// <summary>
        /// Raised from RaiseUpdateProgress with the total and the finished count, possibly on
        /// whichever thread completed the work, since every await here uses ConfigureAwait(false).
        /// </summary>
        public event EventHandler<ProgressEventArgs> UpdateProgress;

        /// <summary>
        /// Every dependency is checked by Guard before any field is set. The logger factory itself
        /// is not stored; only the logger it creates is kept.
        /// </summary>
        public StatisticsDataSyncService(IStatisticsWebService statisticsWebService, IDataSyncRepository dataSyncRepository, IStatisticsRepository statisticsRepository, IChartRepository chartRepository, ICharacteristicUnitFormatRepository characteristicUnitFormatRepository, IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository, IEnumOrderingRepository enumOrderingRepository, IEnumRepository enumRepository, IDimensionDefinitionRepository dimensionDefinitionRepository, IStatisticsApiEntityCleaner statisticsApiEntityCleaner, IStatisticAndChartSeparator statisticAndChartSeparator, IUserSessionService userSessionService, IStatisticsZipFileHandler statisticsZipFileHandler, IDateTime dateTime, ILoggerFactory loggerFactory, ILastUpdateService lastUpdateService, IUnitProvider unitProvider)
        {
            Guard.ArgumentNotNull(statisticsWebService, nameof(statisticsWebService));
            Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(chartRepository, nameof(chartRepository));
            Guard.ArgumentNotNull(characteristicUnitFormatRepository, nameof(characteristicUnitFormatRepository));
            Guard.ArgumentNotNull(materialStateGroupUnitFormatRepository, nameof(materialStateGroupUnitFormatRepository));
            Guard.ArgumentNotNull(enumOrderingRepository, nameof(enumOrderingRepository));
            Guard.ArgumentNotNull(enumRepository, nameof(enumRepository));
            Guard.ArgumentNotNull(dimensionDefinitionRepository, nameof(dimensionDefinitionRepository));
            Guard.ArgumentNotNull(statisticsApiEntityCleaner, nameof(statisticsApiEntityCleaner));
            Guard.ArgumentNotNull(statisticAndChartSeparator, nameof(statisticAndChartSeparator));
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(statisticsZipFileHandler, nameof(statisticsZipFileHandler));
            Guard.ArgumentNotNull(dateTime, nameof(dateTime));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Guard.ArgumentNotNull(lastUpdateService, nameof(lastUpdateService));
            Guard.ArgumentNotNull(unitProvider, nameof(unitProvider));

            this.statisticsWebService = statisticsWebService;
            this.dataSyncRepository = dataSyncRepository;
            this.statisticsRepository = statisticsRepository;
            this.chartRepository = chartRepository;
            this.characteristicUnitFormatRepository = characteristicUnitFormatRepository;
            this.materialStateGroupUnitFormatRepository = materialStateGroupUnitFormatRepository;
            this.enumOrderingRepository = enumOrderingRepository;
            this.enumRepository = enumRepository;
            this.dimensionDefinitionRepository = dimensionDefinitionRepository;
            this.statisticsApiEntityCleaner = statisticsApiEntityCleaner;
            this.statisticAndChartSeparator = statisticAndChartSeparator;
            this.userSessionService = userSessionService;
            this.statisticsZipFileHandler = statisticsZipFileHandler;
            this.dateTime = dateTime;
            // The logger is created for the runtime type, so a derived class logs under its own
            // name.
            logger = loggerFactory.CreateLogger(GetType());
            this.lastUpdateService = lastUpdateService;
            this.unitProvider = unitProvider;
        }

        /// <summary>
        /// Returns Stale, UpToDate or Error. The cheap date comparison runs first, and the header
        /// download only happens when the dates cannot prove the data is current.
        /// </summary>
        public async Task<EStatisticsDataUpdateState> CheckForUpdatedStatisticsDataAsync()
        {
            var dataSyncMetadata = await dataSyncRepository.GetDataSyncMetadataAsync().ConfigureAwait(false);
            DateTime? lastUpdate = dataSyncMetadata.LastStatisticsSynchronization;
            // Read synchronously from lastUpdateService, unlike the stored sync date, which comes
            // from the repository.
            DateTime? lastServerUpdate = lastUpdateService.LastStatisticsUpdateDate();

            // A stored sync date that fails this check means Stale straight away, with no call to
            // the web service.
            if (lastUpdate.IsNullOrDefault())
            {
                return EStatisticsDataUpdateState.Stale;
            }
            else
            {
                // if last sync date is newer than last server date
                if (lastUpdate.IsNotNullOrDefault() && lastServerUpdate.IsNotNullOrDefault() && lastServerUpdate <= lastUpdate)
                {
                    // Example: server date 01.03, last sync 05.03 gives UpToDate here. If the
                    // server date is itself null or default, this branch is skipped and the
                    // headers are compared instead.
                    logger.Info($"No new statistics available(ServerDate = {lastServerUpdate:dd.MM.yyyy}, LastSync= {lastUpdate:dd.MM.yyyy})");
                    return EStatisticsDataUpdateState.UpToDate;
                }
            }

            logger.Debug("Check for updated statistics data started.");

            var sw = new Stopwatch();
            sw.Start();

            // IsDeletedStatisticFound treats every local header missing from this list as deleted,
            // so the list is requested with DateTime.MinValue as its date argument and compared in
            // full.
            HttpRequestResult<IList<StatisticHeader>> statisticHeadersResult = await statisticsWebService.GetStatisticHeadersAsync(DateTime.MinValue).ConfigureAwait(false);
            EStatisticsDataUpdateState result;
            // Any state other than Success yields Error without reading the local headers; the
            // stored sync date is left unchanged either way.
            if (statisticHeadersResult.State == EHttpRequestState.Success)
            {
                var receivedStatisticHeaders = statisticHeadersResult.Payload;

                var localStatisticHeaders = await statisticsRepository.GetAllStatisticHeadersAsync().ConfigureAwait(false);

                // Stale if the server has any new, newer or removed statistic compared with the
                // local headers; otherwise UpToDate.
                result = IsUpdateForLocalStatisticsAvailable(receivedStatisticHeaders, localStatisticHeaders)
                    ? EStatisticsDataUpdateState.Stale
                    : EStatisticsDataUpdateState.UpToDate;
            }
            else
            {
                result = EStatisticsDataUpdateState.Error;
            }

            sw.Stop();
            logger.Debug($"Check for updated statistics data finished in {sw.ElapsedMilliseconds}ms. (result = {result})");
            return result;
        }

        /// <summary>
        /// Returns true only if a token was obtained and every update delegate reported success.
        /// Data written by the delegates that succeeded stays written even when the overall result
        /// is false.
        /// </summary>
        public async Task<bool> UpdateStatisticsDataAsync()
        {
            logger.Debug("Update statistics data started.");

            var sw = new Stopwatch();
            sw.Start();

            var accessToken = await userSessionService.GetAccessTokenSilentAsync().ConfigureAwait(false);
            // Without a token nothing is downloaded, the progress counters are not touched and no
            // progress event is raised.
            if (accessToken == null)
            {
                sw.Stop();
                logger.Warning($"Could not retrieve access token (in {sw.ElapsedMilliseconds}ms).");
                return false;
            }

            // These are delegates rather than started tasks, so no request is sent until each one
            // is invoked while Task.WhenAll enumerates them. Each writes to its own repository, so
            // they do not depend on one another's order.
            var updateTasks = new List<Func<Task<bool>>>
            {
                () => UpdateStatisticsAsync(accessToken),
                () => UpdateMaterialStateGroupingsAsync(accessToken),
                () => UpdateProcessSequencesAsync(accessToken),
                () => UpdateBrirefenProductCharacteristicGroupingsAsync(accessToken),
                () => UpdateCharacteristicUnitFormatsAsync(accessToken),
                () => UpdateMaterialStateGroupUnitFormatsAsync(accessToken),
                () => UpdateDomainModelEnumOrderingAsync(accessToken),
                () => UpdateDimensionDefinitionsAsync(accessToken),
                () => UpdateDomainModelEnumsAsync(accessToken)
            }.ToList();

            // Set before the run so that progress events carry a fixed total, nine with the list
            // as it stands.
            totalUpdateTasks = updateTasks.Count();
            // Reset here because a previous run leaves the count at its final value. The delegates
            // are wrapped by WhenTaskDone with RaiseUpdateProgress as the callback and awaited
            // together.
            updateTasksDone = 0;

            // do the update
            var allResults = await Task.WhenAll(updateTasks.WhenTaskDone(RaiseUpdateProgress).Select(c => c.Invoke())).ConfigureAwait(false);

            bool result;
            // A single false from any delegate fails the whole run. An exception from one of them
            // propagates out of Task.WhenAll before this check, so the sync date is not advanced
            // in that case either.
            if (allResults.All(c => c))
            {
                await dataSyncRepository.UpdateDataSyncMetadataAsync(c =>
                {
                    // This UTC timestamp is what CheckForUpdatedStatisticsDataAsync later compares
                    // with the server's last update date.
                    c.LastStatisticsSynchronization = dateTime.UtcNow;
                }).ConfigureAwait(false);
                result = true;
            }
            else
            {
                logger.Warning($"Failed to update all statistics data: {allResults}");
                result = false;
            }
            sw.Stop();
            logger.Debug($"Update statistics data finished in {sw.ElapsedMilliseconds}ms. (successful = {result})");
            return result;
        }

        /// <summary>
        /// Interlocked makes concurrent completions each get a distinct count. Example: with nine
        /// delegates, the third completion raises the event with total 9 and done 3.
        /// </summary>
        private void RaiseUpdateProgress()
        {
            var tasksDone = Interlocked.Increment(ref updateTasksDone);
            UpdateProgress?.Invoke(this, new ProgressEventArgs(totalUpdateTasks, tasksDone));
        }

        /// <summary>
        /// Downloads all statistics as one compressed stream and extracts them. Each one is
        /// cleaned, then split into a statistic and its chart before the two are stored in separate
        /// repositories.
        /// </summary>
        private async Task<bool> UpdateStatisticsAsync(string accessToken)
        {
            HttpRequestResult<Stream> statisticsCompressedResult = await statisticsWebService.GetStatisticsCompressedAsync(DateTime.MinValue, accessToken).ConfigureAwait(false);
            if (statisticsCompressedResult.State == EHttpRequestState.Success)
            {
                var statisticsWithChartsCompressedStream = statisticsCompressedResult.Payload;
                var statisticsWithCharts =
                    await statisticsZipFileHandler.ExtractStatisticsFromZipStreamAsync(statisticsWithChartsCompressedStream).ConfigureAwait(false);

                logger.Debug($"Start updating '{statisticsWithCharts?.Count}' statistics received from web service.");
                // Cleaning runs before the split, so both the stored statistic and the stored
                // chart come from the cleaned entity.
                statisticsWithCharts.ForEach(this.statisticsApiEntityCleaner.CleanStatistic);
  
                // Each element pairs a statistic with its chart; the two Select projections below
                // keep that pairing order.
                var statisticWithCharts = statisticAndChartSeparator.SplitChartsFromStatistic(statisticsWithCharts);
                var statisticsWithoutCharts = statisticWithCharts.Select(c => c.Statistic);
                var charts = statisticWithCharts.Select(c => c.Chart);

                var sw = new Stopwatch();
                sw.Start();
                // Deleting everything first makes the write a full replacement, so statistics the
                // server no longer sends do not remain locally.
                await statisticsRepository.DeleteAllStatisticsAsync().ConfigureAwait(false);
                // The returned count is used only for the log message below.
                var numberOfUpdatedStatistics = await statisticsRepository.UpdateStatisticsAsync(statisticsWithoutCharts).ConfigureAwait(false);
                await chartRepository.UpdateChartsAsync(charts).ConfigureAwait(false);
                // Rebuilt only after the new statistics and charts are stored; a false return
                // earlier in the method skips it.
                await unitProvider.RebuildCache().ConfigureAwait(false);
                sw.Stop();
                logger.Debug($"Update of {numberOfUpdatedStatistics} statistics took {sw.ElapsedMilliseconds}ms.");
                return true;
            }
            logger.Warning("Could not retrieve statistics from web service.");
            return false;
        }

        /// <summary>
        /// Like each of the remaining update helpers, it returns true only for a Success state with
        /// a non-null payload. A failed request and a null payload both log the same warning and
        /// return false.
        /// </summary>
        private async Task<bool> UpdateMaterialStateGroupingsAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetMaterialStateGroupingsAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var materialStateGroupings = httpRequestResult.Payload;
                logger.Debug($"Update '{materialStateGroupings?.Count}' MaterialStateGroupings.");
                // An empty list is not null, so it is passed to the repository and counts as
                // success.
                if (materialStateGroupings != null)
                {
                    await statisticsRepository.UpdateMaterialStateGroupingsAsync(materialStateGroupings).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve material state groupings from web service.");
            return false;
        }

        /// <summary>
        /// Same pattern as the material state groupings: a Success state with a null payload is
        /// still reported as a failure.
        /// </summary>
        private async Task<bool> UpdateProcessSequencesAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetProcessSequencesAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var processSequences = httpRequestResult.Payload;
                logger.Debug($"Update '{processSequences?.Count}' ProcessSequences.");
                if (processSequences != null)
                {
                    await statisticsRepository.UpdateProcessSequencesAsync(processSequences).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve process sequences from web service.");
            return false;
        }

        /// <summary>
        /// Fetches through GetUserProductCharacteristicGroupingsAsync but stores through
        /// UpdateBrirefenProductCharacteristicGroupingsAsync on the statistics repository.
        /// </summary>
        private async Task<bool> UpdateBrirefenProductCharacteristicGroupingsAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetUserProductCharacteristicGroupingsAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var characteristicGroupings = httpRequestResult.Payload;
                logger.Debug($"Update '{characteristicGroupings?.Count}' BrirefenProductCharacteristicGroupings.");
                if (characteristicGroupings != null)
                {
                    await statisticsRepository.UpdateBrirefenProductCharacteristicGroupingsAsync(characteristicGroupings).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve brirefen product characteristic groupings from web service.");
            return false;
        }

        /// <summary>
        /// Written to the dedicated characteristic unit format repository rather than the
        /// statistics repository.
        /// </summary>
        private async Task<bool> UpdateCharacteristicUnitFormatsAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetCharacteristicUnitFormatsAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var characteristicUnitFormats = httpRequestResult.Payload;
                logger.Debug($"Update '{characteristicUnitFormats?.Count}' CharacteristicUnitFormats.");
                if (characteristicUnitFormats != null)
                {
                    await this.characteristicUnitFormatRepository.UpdateCharacteristicUnitFormatsAsync(characteristicUnitFormats).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve characteristic unit formats from web service.");
            return false;
        }

        /// <summary>
        /// Written to the material state group unit format repository. A null payload counts as
        /// failure even when the request succeeded.
        /// </summary>
        private async Task<bool> UpdateMaterialStateGroupUnitFormatsAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetMaterialStateGroupUnitFormatsAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var materialUnitFormats = httpRequestResult.Payload;
                logger.Debug($"Update '{materialUnitFormats?.Count}' MaterialStateGroupUnitFormats.");
                if (materialUnitFormats != null)
                {
                    await this.materialStateGroupUnitFormatRepository.UpdateMaterialStateGroupUnitFormatsAsync(materialUnitFormats).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve material state group unit formats from web service.");
            return false;
        }

        /// <summary>
        /// The payload is a single object rather than a list, so no count is logged; only null is
        /// rejected.
        /// </summary>
        private async Task<bool> UpdateDomainModelEnumOrderingAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetDomainModelEnumOrderingAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var domainModelEnumOrdering = httpRequestResult.Payload;
                logger.Debug("Update DomainModelEnumOrdering.");
                if (domainModelEnumOrdering != null)
                {
                    await this.enumOrderingRepository.UpdateDomainModelEnumOrderingAsync(domainModelEnumOrdering).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve domain model enum ordering from web service.");
            return false;
        }

        /// <summary>
        /// Same single-object handling as the enum ordering. A null payload on success still makes
        /// the whole update run report false.
        /// </summary>
        private async Task<bool> UpdateDimensionDefinitionsAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetDimensionDefinitionsAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var dimensionDefinitions = httpRequestResult.Payload;
                logger.Debug("Update DimensionDefinitions.");
                if (dimensionDefinitions != null)
                {
                    await this.dimensionDefinitionRepository.UpdateDimensionDefinitionsAsync(dimensionDefinitions).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve dimension definitions from web service.");
            return false;
        }

        /// <summary>
        /// Last delegate in the list, although it may finish in any order relative to the others.
        /// </summary>
        private async Task<bool> UpdateDomainModelEnumsAsync(string accessToken)
        {
            var httpRequestResult = await statisticsWebService.GetDomainModelEnumsAsync(accessToken).ConfigureAwait(false);
            if (httpRequestResult.State == EHttpRequestState.Success)
            {
                var domainModelEnums = httpRequestResult.Payload;
                logger.Debug("Update DomainModelEnums.");
                if (domainModelEnums != null)
                {
                    await this.enumRepository.UpdateDomainModelEnumsAsync(domainModelEnums).ConfigureAwait(false);
                    return true;
                }
            }

            logger.Warning("Could not retrieve domain model enums from web service.");
            return false;
        }

        /// <summary>
        /// Checks new or updated statistics first and returns on the first hit, so the deletion
        /// scan runs only when nothing new or changed was found.
        /// </summary>
        private bool IsUpdateForLocalStatisticsAvailable(IList<StatisticHeader> receivedHeaders, IList<StatisticHeader> localHeaders)
        {
            if (IsNewOrUpdatedStatisticFound(receivedHeaders, localHeaders))
            {
                return true;
            }

            if (IsDeletedStatisticFound(receivedHeaders, localHeaders))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches headers by Identification with ordinal, case-sensitive comparison and a linear
        /// search per received header. If several local headers share an identification, only the
        /// first is compared. Example: received A at 10:00, local A at 09:00 gives true; an
        /// identification absent locally gives true at once.
        /// </summary>
        private static bool IsNewOrUpdatedStatisticFound(IList<StatisticHeader> receivedHeaders, IList<StatisticHeader> repositoryHeaders)
        {
            foreach (StatisticHeader receivedHeader in receivedHeaders)
            {
                var repoHeader = repositoryHeaders.FirstOrDefault(rh => string.Equals(rh.Identification, receivedHeader.Identification, StringComparison.Ordinal));

                // we found a new statistic
                if (repoHeader == null)
                {
                    return true;
                }

                // we found a statistic that has been updated since our local save date
                if (receivedHeader.LastUpdateUtc > repoHeader.LastUpdateUtc)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any local header's identification is missing from the received list. For
        /// example, an empty received list against one local header gives true, while two empty
        /// lists give false.
        /// </summary>
        private static bool IsDeletedStatisticFound(IList<StatisticHeader> receivedHeaders, IList<StatisticHeader> repositoryHeaders)
        {
            foreach (StatisticHeader repoHeader in repositoryHeaders)
            {
                var isReceived = receivedHeaders.Any(rh => string.Equals(rh.Identification, repoHeader.Identification, StringComparison.Ordinal));

                // we found a statistic that has been deleted
                if (isReceived == false)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
