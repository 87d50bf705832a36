/*
 * Extends IFilterSelectionProvider with one lookup that lists, asynchronously, which filter types
 * apply to a given statistic.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IStatisticFilterSelectionProvider : IFilterSelectionProvider
    {
        Task<IList<EFilterType>> GetPossibleFiltersByStatisticAsync(Statistic statistic);
    }
}
