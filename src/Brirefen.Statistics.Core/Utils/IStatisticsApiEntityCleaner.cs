/*
 * Cleans a statistic; nothing is returned, so any change lands on the passed object.
 */
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Utils
{
    public interface IStatisticsApiEntityCleaner
    {
        void CleanStatistic(Statistic statistic);
    }
}
