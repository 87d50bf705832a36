/*
 * Finds the highest edition version across all stored statistics by parsing each statistic's
 * EditionRed version string.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    /// <summary>
    /// Provides versions of statistical data sets
    /// </summary>
    public class StatisticsVersionProvider : IStatisticsVersionProvider
    {
        private readonly IStatisticsRepository statisticsRepository;

        public StatisticsVersionProvider(IStatisticsRepository statisticsRepository)
        {
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));

            this.statisticsRepository = statisticsRepository;
        }

        /// <inheritdoc />
        public async Task<Version> GetEditionRedVersionAsync()
        {
            // An empty filter array asks the repository for statistics without any filter
            // restriction.
            var statistics = await this.statisticsRepository.GetStatisticsByFilterAsync(Array.Empty<Statistics.Domain.Filter>()).ConfigureAwait(false);
            // System.Version compares its parts numerically, so "2.10" ranks above "2.9". A
            // malformed string makes the constructor throw. With no statistics, FirstOrDefault
            // returns null.
            return statistics.Select(s => new Version(s.StatisticsDescription.EditionRed.Version))
                .OrderByDescending(s => s)
                .FirstOrDefault();
        }
    }
}
