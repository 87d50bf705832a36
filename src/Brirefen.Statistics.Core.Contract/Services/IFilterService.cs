/*
 * Contracts for the current filter state and for saved filter profiles. Filters are keyed by
 * EFilterType and come in four value shapes, each with its own Set and Get pair: a single string,
 * an OR list of strings, a material blend, and an interactive table. Saved profiles are addressed
 * by an integer id, while the current profile is read and written without one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Core.Contract.Services
{
    /// <summary>The filters of the current filter profile of the signed-in user.</summary>
    public interface IFilterService
    {
        Task SetSingleFilterAsync(EFilterType filterType, string value);

        Task<string> GetSingleFilterAsync(EFilterType filterType);

        Task SetMultiOrFilterAsync(EFilterType filterType, IList<string> values);

        Task<IList<string>> GetMultiOrFilterAsync(EFilterType filterType);

        Task SetMaterialBlendFilterAsync(EFilterType filterType, MaterialBlendFilter value);

        Task<MaterialBlendFilter> GetMaterialBlendFilterAsync(EFilterType filterType);

        Task SetInteractiveTableFilterAsync(EFilterType filterType, InteractiveTableFilter value);

        Task<InteractiveTableFilter> GetInteractiveTableFilterAsync(EFilterType filterType);

        /// <summary>
        /// The dictionary holds at most one string per filter type, because its keys are
        /// EFilterType values.
        /// </summary>
        Task<IDictionary<EFilterType, string>> GetFiltersAsync();

        Task RemoveFilterAsync(EFilterType filterType);

        /// <summary>
        /// excludedFilterTypes names the filters to leave out of the count. IsAnyFilterSetAsync and
        /// ClearCurrentFilterProfileAsync take the same kind of list.
        /// </summary>
        Task<int> GetNumberOfMatchingStatisticsAsync(IEnumerable<EFilterType> excludedFilterTypes);

        Task<IList<string>> GetMatchingStatisticIdentifiersAsync();

        /// <summary>
        /// materialBlendDefaultCheck is an optional predicate over the MaterialBlendFilter and
        /// defaults to null.
        /// </summary>
        Task<bool> IsAnyFilterSetAsync(IEnumerable<EFilterType> excludedFilterTypes, Func<MaterialBlendFilter, bool> materialBlendDefaultCheck = null);
    }

    public interface IFilterProfileService
    {
        Task<IList<FilterProfile>> GetFilterProfilesAsync();

        Task<ExistsResult> FilterProfileNameExistsAsync(string name);

        Task SaveCurrentFilterProfileAsNewFilterProfileAsync(string name);

        Task LoadFilterProfileAsCurrentFilterProfileAsync(int filterProfileId);

        Task<string> GetCurrentFilterProfileNameAsync();

        Task<string> GetFilterProfileNameAsync(int filterProfileId);

        Task ClearCurrentFilterProfileAsync(IEnumerable<EFilterType> excludedFilterTypes);

        Task DeleteFilterProfileAsyc(int filterProfileId);

        /// <summary>
        /// Overwrite and Rename take both the target id and a name, whereas
        /// SaveCurrentFilterProfileAsNewFilterProfileAsync takes only a name.
        /// </summary>
        Task OverwriteExistingFilterProfileWithCurrentFilter(int filterProfileId, string name);

        Task RenameFilterProfileAsync(int filterProfileId, string name);

        Task SetCurrentFilterProfileViewModeAsync(EViewMode viewMode);

        Task<EViewMode> GetCurrentFilterProfileViewModeAsync();

        Task SetCurrentFilterProfileIsFullyDefinedAsync(bool isFullyDefined);

        Task<bool> GetCurrentFilterProfileIsFullyDefinedAsync();
    }
}
