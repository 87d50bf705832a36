/*
 * Fetches statistics paired with charts, either one by string identifier or a list that matches a
 * set of filters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IStatisticWithChartProvider
    {
        Task<StatisticWithChart> GetStatisticWithChartAsync(string identifier);

        Task<IList<StatisticWithChart>> GetStatisticsWithChartByFilterAsync(IEnumerable<Filter> filters);
    }
}
