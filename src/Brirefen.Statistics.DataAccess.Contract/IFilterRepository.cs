/*
 * Contract for per-user filter profiles: saved profiles are addressed by int id, while each user's
 * current profile is addressed by user id. Saved profiles can be created, renamed, deleted or
 * copied into the current one. Single filters are set, read or removed on any profile by id and
 * EDomainFilterType.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract.Domain;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IFilterRepository : IRepository
    {
        Task<int> CreateFilterProfileAsync(FilterProfile filterProfile);

        Task<IList<FilterProfile>> GetFilterProfilesAsync(string userId);

        Task<FilterProfile> GetCurrentFilterProfileAsync(string userId);

        Task SetCurrentFilterProfileNameAsync(string userId, string name);

        Task<int> InitializeCurrentFilterProfileAsync(string userId);

        /// <summary>
        /// Returns an ExistsResult, so a name match can report an int id along with the flag.
        /// </summary>
        Task<ExistsResult> ExistsAsync(string userId, string name);

        Task CopyToCurrentFilterProfileAsync(int filterProfileId);

        /// <summary>
        /// The exceptFilterTypes sequence lets the caller name filter types the clear is to treat
        /// differently from the rest.
        /// </summary>
        Task ClearCurrentFilterProfileAsync(string userId, IEnumerable<EDomainFilterType> exceptFilterTypes);

        Task DeleteFilterProfileAsync(int filterProfileId);

        Task<FilterProfile> GetFilterProfileAsync(int filterProfileId);

        Task RenameFilterProfileAsync(int filterProfileId, string name);

        /// <summary>
        /// The class constraint on T applies only to setting; GetFilterAsync&lt;T&gt; places no
        /// constraint on T.
        /// </summary>
        Task<int> SetFilterAsync<T>(int filterProfileId, EDomainFilterType filterType, T value) where T : class;

        Task<Filter<T>> GetFilterAsync<T>(int filterProfileId, EDomainFilterType type);

        Task RemoveFilterAsync(int filterProfileId, EDomainFilterType type);

        Task SetCurrentFilterProfileViewModeAsync(string userId, EDomainViewMode viewMode);

        Task SetCurrentFilterProfileIsFullyDefinedAsync(string userId, bool isFullyDefined);
    }
}
