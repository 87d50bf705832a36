/*
 * Picks the unit the user has chosen for a statistic's material state group. The statistic's
 * material state type is resolved to its group through the statistics repository, and that group
 * is then looked up in the user's unit settings.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Providers
{
    public class ChartTableUnitProvider : IChartTableUnitProvider
    {
        private readonly IUserSettingsService userSettingsService;
        private readonly IStatisticsRepository statisticsRepository;

        public ChartTableUnitProvider(IUserSettingsService userSettingsService, IStatisticsRepository statisticsRepository)
        {
            Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));

            this.userSettingsService = userSettingsService;
            this.statisticsRepository = statisticsRepository;
        }

        public async Task<Unit> GetUnitAsync(Statistic statistic)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));

            var materialStateType = statistic.StatisticsDescription.MaterialStateType;
            // If the repository returns a null or empty group, the overload's guard throws
            // ArgumentException.
            var materialStateGroup = await statisticsRepository.GetMaterialStateGroupByMaterialStateTypeAsync(materialStateType).ConfigureAwait(false);

            return await GetUnitAsync(materialStateGroup).ConfigureAwait(false);
        }

        public async Task<Unit> GetUnitAsync(string materialStateGroup)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateGroup, nameof(materialStateGroup));

            // Unit settings are fetched on every call rather than cached here, so a change of
            // settings affects the next lookup.
            var unitSettings = await userSettingsService.GetUnitSettingsAsync().ConfigureAwait(false);

            return unitSettings.GetUnitByMaterialStateGroup(materialStateGroup);
        }
    }
}
