/*
 * Caches last-update timestamps from two web services and answers lookups from that cache.
 * Initialize clears the per-application list, requests service timestamps and then statistic
 * timestamps through the error handler, and keeps each payload only when its request state is
 * Success. It marks the instance initialized even if either request failed. Each getter throws
 * until Initialize has completed, then reads only the cached data without further calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Utils;
using ServiceLastUpdates = Brirefen.Statistics.Domain.ServicesApi.Models.LastUpdates;
using StatisticLastUpdates = Brirefen.Statistics.Domain.StatisticsApi.Models.LastUpdates;

namespace Brirefen.Statistics.Core.Services
{
    public class LastUpdateService : ILastUpdateService
    {
        private readonly IServicesWebService servicesWebService;
        private readonly IStatisticsWebService statisticsWebService;
        private readonly IWebServiceErrorHandler webServiceErrorHandler;
        /// <summary>
        /// Per-application timestamps, refilled on each Initialize and matched by application id
        /// ignoring case.
        /// </summary>
        private readonly List<ServiceLastUpdates> lastServiceUpdates;
        /// <summary>
        /// Stays null until a statistics fetch succeeds, so LastStatisticsUpdateDate returns null
        /// through the null-conditional until then.
        /// </summary>
        private StatisticLastUpdates lastStatisticUpdates;
        /// <summary>
        /// Set only after both awaits finish, so getters called while Initialize is still running
        /// throw.
        /// </summary>
        private bool initialized;

        public LastUpdateService(IServicesWebService servicesWebService,
                                 IStatisticsWebService statisticsWebService,
                                 IWebServiceErrorHandler webServiceErrorHandler)
        {
            this.servicesWebService = servicesWebService;
            this.statisticsWebService = statisticsWebService;
            this.webServiceErrorHandler = webServiceErrorHandler;
            this.lastServiceUpdates = new List<ServiceLastUpdates>();
        }

        public async Task Initialize()
        {
            // Clearing first means a repeated Initialize whose service fetch fails leaves an empty
            // list, not entries from the earlier run.
            this.lastServiceUpdates.Clear();

            var serviceTimeStamps = await this.webServiceErrorHandler
                                              .HandleResponseAsync(() => this.servicesWebService.GetLastUpdatesAsync())
                                              .ConfigureAwait(false);

            // Any non-success state is dropped without error, and lookups then return null.
            if (serviceTimeStamps.State == EHttpRequestState.Success)
                this.lastServiceUpdates.AddRange(serviceTimeStamps.Payload);

            HttpRequestResult<StatisticLastUpdates> statisticTimeStamps = await this.webServiceErrorHandler
                                             .HandleResponseAsync(() => this.statisticsWebService.GetLastUpdatesAsync())
                                             .ConfigureAwait(false);

            // Unlike the list, this field is not reset, so a failed fetch keeps whatever an
            // earlier Initialize stored.
            if (statisticTimeStamps.State == EHttpRequestState.Success)
                this.lastStatisticUpdates = statisticTimeStamps.Payload;

            this.initialized = true;
        }

        public DateTime? GetLastDocumentUpdateDate(string applicationId)
        {
            if (!this.initialized)
                throw new InvalidOperationException("Service is not initialized");

            // Takes the first entry whose id matches ignoring case, so "AppOne" matches "appone";
            // with no match the null-conditional yields null rather than throwing.
            return this.lastServiceUpdates.FirstOrDefault(x => string.Equals(x.ApplicationId,
                                                                             applicationId,
                                                                             StringComparison.OrdinalIgnoreCase))
                                          ?.Document;
        }

        public DateTime? GetLastIconUpdateDate(string applicationId)
        {
            if (!this.initialized)
                throw new InvalidOperationException("Service is not initialized");

            // Same case-insensitive lookup as the document date, returning the Icon timestamp
            // instead.
            return this.lastServiceUpdates.FirstOrDefault(x => string.Equals(x.ApplicationId,
                                                                             applicationId,
                                                                             StringComparison.OrdinalIgnoreCase))
                                          ?.Icon;
        }

        public DateTime? GetLastTranslationUpdateDate(string applicationId)
        {
            if (!this.initialized)
                throw new InvalidOperationException("Service is not initialized");

            // Same lookup again, returning the Translation timestamp.
            return this.lastServiceUpdates.FirstOrDefault(x => string.Equals(x.ApplicationId,
                                                                             applicationId,
                                                                             StringComparison.OrdinalIgnoreCase))
                                          ?.Translation;
        }

        public DateTime? LastStatisticsUpdateDate()
        {
            if (!this.initialized)
                throw new InvalidOperationException("Service is not initialized");

            return this.lastStatisticUpdates?.StatisticsLastUpdateUtc;
        }
    }
}
