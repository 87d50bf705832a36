/*
 * Copies translation entries from a web service into a local translation repository. It moves a
 * stored last-synchronization timestamp forward only when the whole run succeeds. The public
 * UpdateTranslationsAsync reads that timestamp from the data-sync metadata and passes it, with the
 * two server update dates, to the private overload. That overload downloads application and data
 * store translations at the same time and stores them together only if both sources succeed.
 */
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.DataAccess.Contract;
using System.Threading.Tasks;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Core.Wrappers;
using System.Diagnostics;
using System.Globalization;
using System;
using System.Collections.Generic;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using System.Linq;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Services
{
    public class TranslationSyncService : ITranslationSyncService
    {
        private readonly IServicesWebService servicesWebService;
        private readonly IDataSyncRepository dataSyncRepository;
        private readonly ITranslationRepository translationRepository;
        private readonly IDateTime dateTime;
        private readonly ILogger logger;

        /// <summary>
        /// Guard rejects each null dependency before it is stored. The logger is created for the
        /// runtime type, so a subclass logs under its own type.
        /// </summary>
        public TranslationSyncService(
            IServicesWebService servicesWebService,
            IDataSyncRepository dataSyncRepository,
            ITranslationRepository translationRepository,
            IDateTime dateTime,
            ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(servicesWebService, nameof(servicesWebService));
            Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));
            Guard.ArgumentNotNull(translationRepository, nameof(translationRepository));
            Guard.ArgumentNotNull(dateTime, nameof(dateTime));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.servicesWebService = servicesWebService;
            this.dataSyncRepository = dataSyncRepository;
            this.translationRepository = translationRepository;
            this.dateTime = dateTime;
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// Returns true only when both translation sources succeed. A null or default server date
        /// for either source makes the whole run return false.
        /// </summary>
        public async Task<bool> UpdateTranslationsAsync(DateTime? applicationTranslationUpdateDate, DateTime? dataStoreTranslationUpdateDate)
        {
            var metadata = await this.dataSyncRepository.GetDataSyncMetadataAsync().ConfigureAwait(false);
            // The stored timestamp goes through GetDateWithoutTime when it is read. The
            // comparisons and download filters below use that value, not the exact UtcNow written
            // after a successful run.
            var lastSynchronization = metadata.LastTranslationSynchronization.GetDateWithoutTime();
            logger.Debug($"Update translations with timestamp '{lastSynchronization.ToString("d", CultureInfo.InvariantCulture)}'.");
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var synchronizationResult = await UpdateTranslationsAsync(lastSynchronization, applicationTranslationUpdateDate, dataStoreTranslationUpdateDate).ConfigureAwait(false);
            // The timestamp moves forward only after the entries have been written. On failure it
            // stays where it was, so the next run asks again for everything since the same point.
            if (synchronizationResult == true)
            {
                await this.dataSyncRepository.UpdateDataSyncMetadataAsync(
                    c => c.LastTranslationSynchronization = this.dateTime.UtcNow).ConfigureAwait(false);
            }
            stopwatch.Stop();
            logger.Debug($"Update translations finished in {stopwatch.ElapsedMilliseconds}ms. (successful = {synchronizationResult})");
            return synchronizationResult;
        }

        /// <summary>
        /// Each lambda yields a pair whose Key means success and whose Value holds the entries to
        /// store. Select calls both lambdas right away, so the two requests run at the same time,
        /// and WhenAll returns their pairs in list order.
        /// </summary>
        private async Task<bool> UpdateTranslationsAsync(DateTime? lastSynchronization, DateTime? applicationTranslationUpdateDate, DateTime? dataStoreTranslationUpdateDate)
        {
            var translationDownloads = await Task.WhenAll(new List<Func<Task<KeyValuePair<bool, IList<TranslationEntry>>>>>
            {
                async () =>
                {
                    // A null or default server date counts as a failure, not as "nothing new". So
                    // one missing date keeps the other source's entries from being stored.
                    if (applicationTranslationUpdateDate != null && applicationTranslationUpdateDate != default(DateTime))
                    {
                        // If lastSynchronization is null, the lifted comparison is false and the
                        // download runs. If the server date is on or before the last sync, this
                        // source succeeds with an empty list, which adds nothing and does not
                        // block the other source.
                        if (applicationTranslationUpdateDate <= lastSynchronization)
                        {
                            logger.Info($"No new application translations available(ServerDate = {applicationTranslationUpdateDate:dd.MM.yyyy}, LastSync= {lastSynchronization:dd.MM.yyyy})");
                            return new KeyValuePair<bool, IList<TranslationEntry>>(true, new List<TranslationEntry>());
                        }
                        var applicationTranslations = await this.servicesWebService
                                .GetAllApplicationTranslationsAsync(lastSynchronization)
                                .ConfigureAwait(false);
                        if (applicationTranslations.State == EHttpRequestState.Success)
                        {
                            return new KeyValuePair<bool, IList<TranslationEntry>>(true, applicationTranslations.Payload);
                        }
                        logger.Warning($"Could not retrieve application translations from web service.");
                        return new KeyValuePair<bool, IList<TranslationEntry>>(false, null);
                    }
                    return new KeyValuePair<bool, IList<TranslationEntry>>(false, null);
                },
                async () =>
                {
                    // Works the same way as the application branch, but for data store
                    // translations.
                    if (dataStoreTranslationUpdateDate != null && dataStoreTranslationUpdateDate != default(DateTime))
                    {
                        if (dataStoreTranslationUpdateDate <= lastSynchronization)
                        {
                            logger.Info($"No new data store translations available(ServerDate = {dataStoreTranslationUpdateDate:dd.MM.yyyy}, LastSync= {lastSynchronization:dd.MM.yyyy})");
                            return new KeyValuePair<bool, IList<TranslationEntry>>(true, new List<TranslationEntry>());
                        }
                        var dataStoreTranslations = await this.servicesWebService
                            .GetAllDataStoreTranslationsAsync(lastSynchronization)
                            .ConfigureAwait(false);
                        if (dataStoreTranslations.State == EHttpRequestState.Success)
                        {
                            return new KeyValuePair<bool, IList<TranslationEntry>>(true, dataStoreTranslations.Payload);
                        }
                        logger.Warning($"Could not retrieve data store translations from web service.");
                        return new KeyValuePair<bool, IList<TranslationEntry>>(false, null);
                    }
                    return new KeyValuePair<bool, IList<TranslationEntry>>(false, null);
                }
            }.Select(c => c())).ConfigureAwait(false);

            // For example, if the application source returns (true, empty list) and the data store
            // download succeeds with five entries, the result is true and five entries are stored.
            // If either pair has Key false, nothing is written.
            var downloadSuccessful = translationDownloads.All(c => c.Key);
            if (downloadSuccessful)
            {
                // Entries from both sources are joined into one list, so the repository gets a
                // single update call.
                var translationEntries = translationDownloads.SelectMany(c => c.Value).ToList();
                logger.Debug($"Update '{translationEntries.Count}' translations.");
                await this.translationRepository.UpdateTranslationsAsync(translationEntries).ConfigureAwait(false);
            }
            return downloadSuccessful;
        }
    }
}
