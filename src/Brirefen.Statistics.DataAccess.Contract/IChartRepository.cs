/*
 * Contract that stores Chart objects in bulk and finds one by a statistic identifier string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IChartRepository : IRepository
    {
        Task<int> UpdateChartsAsync(IEnumerable<Chart> charts);
        Task<Chart> GetChartByStatisticIdentifierAsync(string identifier);

        /// <summary>
        /// Synchronous, unlike the other members, so callers get the answer without awaiting.
        /// </summary>
        bool Exists();
    }
}
