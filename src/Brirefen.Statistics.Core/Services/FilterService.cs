/*
 * Reads and writes the individual filters of the session user's current filter profile and uses
 * those filters to query statistics. Every public operation first fetches the current profile
 * through GetCurrentFilterProfileAsync, so nothing is cached in this class between calls. Typed
 * set and get pairs convert between contract filter shapes and domain filter objects. The private
 * generic SetFilterAsync and GetFilterAsync pass values to the repository, keyed by the profile id
 * and the domain filter type. The statistics queries drop excluded filter types before filtering,
 * and the identifier list is put in order by the ordering service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Filters;
using EFilterType = Brirefen.Statistics.Core.Contract.Domain.EFilterType;
using FilterProfile = Brirefen.Statistics.Domain.FilterProfile;
using Guard = Brirefen.Statistics.Helpers.Guard;

namespace Brirefen.Statistics.Core.Services
{
    /// <inheritdoc />
    public class FilterService : IFilterService
    {
        /// <summary>
        /// Receives a tracking event for single-value filter changes only; the other setters do not
        /// report to it.
        /// </summary>
        private readonly IMetrics metrics;
        private readonly IFilterRepository filterRepository;
        private readonly IStatisticsRepository statisticsRepository;
        private readonly IUserSessionService userSessionService;
        private readonly IOrderingService orderingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterService" /> class.
        /// </summary>
        public FilterService(
            IMetrics metrics,
            IFilterRepository filterRepository,
            IStatisticsRepository statisticsRepository,
            IUserSessionService userSessionService,
            IOrderingService orderingService)
        {
            Guard.ArgumentNotNull(metrics, nameof(metrics));
            Guard.ArgumentNotNull(filterRepository, nameof(filterRepository));
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(orderingService, nameof(orderingService));

            this.metrics = metrics;
            this.filterRepository = filterRepository;
            this.statisticsRepository = statisticsRepository;
            this.userSessionService = userSessionService;
            this.orderingService = orderingService;
        }

        #region Set and Get Filters

        /// <inheritdoc />
        public async Task SetSingleFilterAsync(EFilterType filterType, string value)
        {
            // The event is recorded before the value is stored, so it is sent even if the store
            // then fails.
            this.metrics.TrackFilterEvent(filterType, value);
            await this.SetFilterAsync(filterType, value).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<string> GetSingleFilterAsync(EFilterType filterType)
        {
            return await this.GetFilterAsync<string>(filterType).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task SetMultiOrFilterAsync(EFilterType filterType, IList<string> values)
        {
            // Several values are wrapped in one MultiValueOrFilter object and stored as a single
            // filter for the type.
            var value = new MultiValueOrFilter { Values = values };
            await this.SetFilterAsync(filterType, value).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<IList<string>> GetMultiOrFilterAsync(EFilterType filterType)
        {
            var filter = await this.GetFilterAsync<MultiValueOrFilter>(filterType).ConfigureAwait(false);
            // Returns null rather than an empty list when no filter of this type is stored.
            return filter?.Values;
        }

        /// <inheritdoc />
        public async Task SetMaterialBlendFilterAsync(EFilterType filterType, Contract.Domain.MaterialBlendFilter value)
        {
            // Converted to the domain shape before storage; the getter below converts it back with
            // ToCore.
            Statistics.Domain.Filters.MaterialBlendFilter filter = value.ToDomain();
            await this.SetFilterAsync(filterType, filter).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<Contract.Domain.MaterialBlendFilter> GetMaterialBlendFilterAsync(EFilterType filterType)
        {
            var filter = await this.GetFilterAsync<Statistics.Domain.Filters.MaterialBlendFilter>(filterType).ConfigureAwait(false);
            return filter?.ToCore();
        }

        /// <inheritdoc />
        public async Task SetInteractiveTableFilterAsync(EFilterType filterType, Contract.Domain.InteractiveTableFilter value)
        {
            var filter = value.ToDomain();
            await this.SetFilterAsync(filterType, filter).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<Contract.Domain.InteractiveTableFilter> GetInteractiveTableFilterAsync(EFilterType filterType)
        {
            var filter = await this.GetFilterAsync<Statistics.Domain.Filters.InteractiveTableFilter>(filterType).ConfigureAwait(false);
            return filter?.ToCore();
        }

        /// <inheritdoc />
        public async Task<IDictionary<EFilterType, string>> GetFiltersAsync()
        {
            FilterProfile currentFilterProfile = await this.GetCurrentFilterProfileAsync().ConfigureAwait(false);

            var filters = new Dictionary<EFilterType, string>();
            foreach (var filter in currentFilterProfile.Filters)
            {
                // Each filter's Value string is returned as stored, without being deserialized,
                // and Dictionary.Add throws ArgumentException on a duplicate key, so two stored
                // filters that map to the same contract type make this call fail instead of
                // overwriting.
                filters.Add(filter.Type.ToFilterType(), filter.Value);
            }

            return filters;
        }

        /// <inheritdoc />
        public async Task RemoveFilterAsync(EFilterType filterType)
        {
            FilterProfile currentFilterProfile = await this.GetCurrentFilterProfileAsync().ConfigureAwait(false);
            // Removal is keyed by the profile id and the domain type, so only the current profile
            // is affected.
            await this.filterRepository.RemoveFilterAsync(
                currentFilterProfile.Id, filterType.ToDomainFilterType()).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<int> GetNumberOfMatchingStatisticsAsync(IEnumerable<EFilterType> excludedFilterTypes)
        {
            Guard.ArgumentNotNull(excludedFilterTypes, nameof(excludedFilterTypes));

            IList<EDomainFilterType> excludedDomainFilters = excludedFilterTypes.ToDomainFilterTypes();

            FilterProfile currentFilterProfile = await this.GetCurrentFilterProfileAsync()
                .ConfigureAwait(false);
            // For example, with filters of types A, B and C and A excluded, only B and C are sent
            // to the statistics query; an empty exclusion list keeps every filter.
            List<Statistics.Domain.Filter> matchingDomainFilters = currentFilterProfile.Filters
                .Where(c => !excludedDomainFilters.Contains(c.Type)).ToList();

            IList<Statistics.Domain.StatisticsApi.Models.Statistic> statistics =
                await this.statisticsRepository.GetStatisticsByFilterAsync(matchingDomainFilters).ConfigureAwait(false);

            // Only the count is returned, and the statistics themselves are discarded.
            return statistics.Count;
        }

        /// <inheritdoc />
        public async Task<IList<string>> GetMatchingStatisticIdentifiersAsync()
        {
            FilterProfile currentFilterProfile = await this.GetCurrentFilterProfileAsync()
                .ConfigureAwait(false);

            // Unlike GetNumberOfMatchingStatisticsAsync, this uses every filter of the current
            // profile, with no exclusions.
            IList<Statistics.Domain.StatisticsApi.Models.Statistic> statistics = await this.statisticsRepository
                .GetStatisticsByFilterAsync(currentFilterProfile.Filters)
                .ConfigureAwait(false);

            // The identifiers follow the order returned by the ordering service, not the
            // repository's order.
            return (await this.orderingService.OrderStatisticsAsync(statistics).ConfigureAwait(false))
                .Select(c => c.StatisticHeader.Identification).ToList();
        }

        /// <inheritdoc />
        public async Task<bool> IsAnyFilterSetAsync(
            IEnumerable<EFilterType> excludedFilterTypes,
            Func<Contract.Domain.MaterialBlendFilter, bool> materialBlendDefaultCheck = null)
        {
            Guard.ArgumentNotNull(excludedFilterTypes, nameof(excludedFilterTypes));

            IList<EDomainFilterType> excludedDomainFilters = excludedFilterTypes.ToDomainFilterTypes();

            FilterProfile currentFilterProfile =
                await this.GetCurrentFilterProfileAsync().ConfigureAwait(false);
            List<Statistics.Domain.Filter> matchingDomainFilters = currentFilterProfile.Filters
                .Where(c => !excludedDomainFilters.Contains(c.Type)).ToList();

            // Without a check delegate, any remaining filter counts as set, including material
            // blend filters.
            if (materialBlendDefaultCheck != null)
            {
                // Material blend filters are recognised by their stored DataType matching the
                // domain type's full name, and every other filter counts as set whatever its
                // value.
                var materialBlends = matchingDomainFilters
                    .Where(c => string.Equals(c.DataType, typeof(Statistics.Domain.Filters.MaterialBlendFilter).FullName, StringComparison.Ordinal));
                var filterTypes = matchingDomainFilters
                    .Where(c => !string.Equals(c.DataType, typeof(Statistics.Domain.Filters.MaterialBlendFilter).FullName, StringComparison.Ordinal));

                // All returns true on an empty sequence, so with no blend filters the result
                // depends only on the other filters; for example, one blend the delegate reports
                // as default and no other filters gives false, while one non-default blend gives
                // true.
                bool allBlendsAreDefault = materialBlends.All(c =>
                    materialBlendDefaultCheck.Invoke(c.Deserialize<Statistics.Domain.Filters.MaterialBlendFilter>().Value.ToCore()));
                return filterTypes.Any() || !allBlendsAreDefault;
            }
            
            return matchingDomainFilters.Any();
        }

        /// <summary>
        /// The class constraint lets strings, multi-value wrappers and filter objects all go
        /// through the same repository call against the current profile.
        /// </summary>
        private async Task SetFilterAsync<T>(EFilterType filterType, T value)
            where T : class
        {
            FilterProfile currentFilterProfile = await this.GetCurrentFilterProfileAsync().ConfigureAwait(false);
            await this.filterRepository
                .SetFilterAsync(currentFilterProfile.Id, filterType.ToDomainFilterType(), value)
                .ConfigureAwait(false);
        }

        private async Task<T> GetFilterAsync<T>(EFilterType filterType)
            where T : class
        {
            FilterProfile currentFilterProfile = await this.GetCurrentFilterProfileAsync().ConfigureAwait(false);
            Statistics.Domain.Filter<T> filter = await this.filterRepository
                .GetFilterAsync<T>(currentFilterProfile.Id, filterType.ToDomainFilterType())
                .ConfigureAwait(false);
            // Returns null when the repository returns no filter, and the typed getters above pass
            // that null on.
            return filter?.Value;
        }

        private async Task<FilterProfile> GetCurrentFilterProfileAsync()
        {
            // Resolves the session user on each call, so every public operation works on that
            // user's current profile as stored at that moment.
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            return await this.filterRepository.GetCurrentFilterProfileAsync(userId)
                .ConfigureAwait(false);
        }

        #endregion
    }
}
