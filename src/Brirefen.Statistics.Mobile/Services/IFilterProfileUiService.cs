/*
 * Declares asynchronous operations on filter profiles. For the current profile, it can save,
 * rename, clear and name it, and it can get or set the profile's view mode and its fully-defined
 * flag. For stored profiles, it can list, load and delete them. Stored profiles are addressed by
 * an int id, and save, rename and delete return Task<bool>.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.Services
{
    public interface IFilterProfileUiService
    {
        // Current Filter Profile
        Task<bool> SaveCurrentFilterProfileAsync();
        Task<bool> RenameFilterProfileAsync(int filterProfileId);
        Task ClearCurrentFilterProfileAsync(IEnumerable<EFilterType> exceptFilterTypes);
        Task<string> GetCurrentFilterProfileNameAsync();

        // Filter Profiles
        Task<IList<FilterProfile>> GetFilterProfilesAsync();
        /// <summary>
        /// Takes the same kind of int profile id that the rename and delete calls use.
        /// </summary>
        Task LoadFilterProfileAsCurrentFilterProfileAsync(int filterProfileId);
        Task<bool> DeleteFilterProfileAsyc(int filterProfileId);

        // View Mode
        Task SetCurrentFilterProfileViewModeAsync(EViewMode viewMode);
        Task<EViewMode> GetCurrentFilterProfileViewModeAsync();

        // Is Fully Defined
        Task SetCurrentFilterProfileIsFullyDefinedAsync(bool isFullyDefined);
        Task<bool> GetCurrentFilterProfileIsFullyDefinedAsync();
    }
}
