/*
 * Manages a user's saved filter profiles alongside a single current profile that holds the working
 * filters, view mode and fully-defined flag. Most operations first resolve the user id from the
 * session service, then delegate to the filter repository and convert between the contract and
 * domain profile and enum types. Saving copies the current profile into a new named profile and
 * then stamps that name onto the current one, and renaming and overwriting keep that name link in
 * step. Loading, deleting and fetching a profile by id go straight to the repository without a
 * user lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    /// <inheritdoc />
    public class FilterProfileService : IFilterProfileService
    {
        /// <summary>
        /// Supplies the user id that scopes every current-profile lookup and every save, clear and
        /// exists check.
        /// </summary>
        private readonly IUserSessionService userSessionService;
        private readonly IFilterRepository filterRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterProfileService" /> class.
        /// </summary>
        public FilterProfileService(
            IUserSessionService userSessionService,
            IFilterRepository filterRepository)
        {
            // Both dependencies are checked here, so a missing one fails at construction rather
            // than on the first async call.
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(filterRepository, nameof(filterRepository));

            this.userSessionService = userSessionService;
            this.filterRepository = filterRepository;
        }

        /// <inheritdoc />
        public async Task<IList<Contract.Domain.FilterProfile>> GetFilterProfilesAsync()
        {
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            IEnumerable<Statistics.Domain.FilterProfile> domainFilterProfiles = await this.filterRepository
                .GetFilterProfilesAsync(userId).ConfigureAwait(false);

            var filterProfiles = new List<Contract.Domain.FilterProfile>();
            // The current profile is stored among the user's profiles, so it is skipped here; for
            // example, with three stored profiles of which one has IsCurrent set, the returned
            // list holds two.
            foreach (var domainFilterProfile in domainFilterProfiles.Where(c => !c.IsCurrent))
            {
                var filterProfile = new Contract.Domain.FilterProfile
                {
                    Id = domainFilterProfile.Id,
                    Name = domainFilterProfile.Name,
                    ViewMode = domainFilterProfile.ViewMode.ToViewMode(),
                    IsFullyDefined = domainFilterProfile.IsFullyDefined
                };

                filterProfiles.Add(filterProfile);
            }

            return filterProfiles;
        }

        /// <inheritdoc />
        public async Task<ExistsResult> FilterProfileNameExistsAsync(string name)
        {
            // Empty names are rejected before any repository call, and the lookup is scoped to the
            // session user, so the same name under another user does not count.
            Guard.ArgumentNotNullOrEmpty(name, nameof(name));

            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            DataAccess.Contract.Domain.ExistsResult existsResult =
                await this.filterRepository.ExistsAsync(userId, name).ConfigureAwait(false);

            // Repackages the data-access result into the contract type, carrying over both the
            // flag and the id of the matching profile.
            return new ExistsResult(existsResult.Exists, existsResult.Id);
        }

        /// <inheritdoc />
        public async Task SaveCurrentFilterProfileAsNewFilterProfileAsync(string name)
        {
            Guard.ArgumentNotNullOrEmpty(name, nameof(name));

            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            Statistics.Domain.FilterProfile currentFilterProfile = await this.filterRepository
                .GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            // Id is left unset, so the repository creates a separate profile, and ToList gives it
            // its own filter list instead of sharing the current profile's collection object.
            var filterProfile = new Statistics.Domain.FilterProfile
            {
                Name = name,
                UserId = userId,
                Filters = currentFilterProfile.Filters.ToList(),
                ViewMode = currentFilterProfile.ViewMode,
                IsFullyDefined = currentFilterProfile.IsFullyDefined
            };

            await this.filterRepository.CreateFilterProfileAsync(filterProfile).ConfigureAwait(false);
            // Runs after the create, so the current profile now carries the saved name, and
            // RenameFilterProfileAsync relies on this name match to tell whether the current
            // profile is linked to the profile being renamed.
            await this.filterRepository.SetCurrentFilterProfileNameAsync(userId, name).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task LoadFilterProfileAsCurrentFilterProfileAsync(int filterProfileId)
        {
            // Takes only the profile id, so no session user is resolved here.
            await this.filterRepository.CopyToCurrentFilterProfileAsync(filterProfileId).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<string> GetCurrentFilterProfileNameAsync()
        {
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            Statistics.Domain.FilterProfile currentFilterProfile = await this.filterRepository
                .GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            return currentFilterProfile.Name;
        }

        /// <inheritdoc />
        public async Task<string> GetFilterProfileNameAsync(int filterProfileId)
        {
            Statistics.Domain.FilterProfile filterProfile = await this.filterRepository
                .GetFilterProfileAsync(filterProfileId).ConfigureAwait(false);

            return filterProfile.Name;
        }

        /// <inheritdoc />
        public async Task ClearCurrentFilterProfileAsync(IEnumerable<EFilterType> excludedFilterTypes)
        {
            Guard.ArgumentNotNull(excludedFilterTypes, nameof(excludedFilterTypes));

            // The excluded types are converted to domain types and passed on, so the repository
            // keeps filters of those types in the current profile.
            IList<EDomainFilterType> exceptDomainFilterTypes = excludedFilterTypes.ToDomainFilterTypes();

            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            await this.filterRepository
                .ClearCurrentFilterProfileAsync(userId, exceptDomainFilterTypes).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task DeleteFilterProfileAsyc(int filterProfileId)
        {
            await this.filterRepository.DeleteFilterProfileAsync(filterProfileId).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task OverwriteExistingFilterProfileWithCurrentFilter(int filterProfileId, string name)
        {
            Guard.ArgumentNotNullOrEmpty(name, nameof(name));

            // The old profile is removed first, and a new one is then built from the current
            // filters under the given name, so the result gets whatever id the repository assigns
            // to the new record and the current profile takes on that name.
            await this.filterRepository
                .DeleteFilterProfileAsync(filterProfileId).ConfigureAwait(false);
            await this.SaveCurrentFilterProfileAsNewFilterProfileAsync(name).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task RenameFilterProfileAsync(int filterProfileId, string name)
        {
            Guard.ArgumentNotNullOrEmpty(name, nameof(name));

            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            // Both profiles are read before anything is renamed, because the comparison below
            // needs the old name.
            Statistics.Domain.FilterProfile filterProfileToRename = await this.filterRepository
                .GetFilterProfileAsync(filterProfileId).ConfigureAwait(false);
            Statistics.Domain.FilterProfile currentFilterProfile = await this.filterRepository
                .GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            // A case-sensitive ordinal match means the current profile carries this profile's name
            // and is renamed too; for example, renaming "Q1" to "Q2" while the current profile is
            // named "Q1" changes both, but a current name of "q1" would not match.
            if (string.Equals(filterProfileToRename.Name, currentFilterProfile.Name,
                StringComparison.Ordinal))
            {
                await this.filterRepository.SetCurrentFilterProfileNameAsync(userId, name).ConfigureAwait(false);
            }

            await this.filterRepository.RenameFilterProfileAsync(filterProfileId, name).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task SetCurrentFilterProfileViewModeAsync(EViewMode viewMode)
        {
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            // Converts the view mode to the domain enum before it is stored on the current
            // profile.
            await this.filterRepository
                .SetCurrentFilterProfileViewModeAsync(userId, viewMode.ToDomainViewMode()).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<EViewMode> GetCurrentFilterProfileViewModeAsync()
        {
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            Statistics.Domain.FilterProfile currentFilterProfile = await this.filterRepository
                .GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            return currentFilterProfile.ViewMode.ToViewMode();
        }

        /// <inheritdoc />
        public async Task SetCurrentFilterProfileIsFullyDefinedAsync(bool isFullyDefined)
        {
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            await this.filterRepository
                .SetCurrentFilterProfileIsFullyDefinedAsync(userId, isFullyDefined).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<bool> GetCurrentFilterProfileIsFullyDefinedAsync()
        {
            var userId = await this.userSessionService.GetUserIdAsync().ConfigureAwait(false);
            Statistics.Domain.FilterProfile currentFilterProfile = await this.filterRepository
                .GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            return currentFilterProfile.IsFullyDefined;
        }
    }
}
