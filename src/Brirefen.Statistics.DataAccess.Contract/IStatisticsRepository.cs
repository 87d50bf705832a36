/*
 * Contract for the statistics store and the related data it holds. It offers bulk updates for
 * statistics, material state groupings, process sequences and product-characteristic groupings,
 * deletion of chosen statistics or of all of them, and read queries. Queries go by material state
 * group or type, identifier, or domain filters, and return headers, names or full Statistic
 * objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IStatisticsRepository : IRepository
    {
        Task<int> UpdateStatisticsAsync(IEnumerable<Brirefen.Statistics.Domain.StatisticsApi.Models.Statistic> statistics);

        Task<int> UpdateMaterialStateGroupingsAsync(IEnumerable<MaterialStateGrouping> materialStateGroupings);

        Task<int> UpdateProcessSequencesAsync(IEnumerable<ProcessSequence> processSequences);

        Task<int> UpdateBrirefenProductCharacteristicGroupingsAsync(
            IEnumerable<BrirefenProductCharacteristicGrouping> brirefenProductCharacteristicGroupings);

        /// <summary>
        /// Removes only the given statistics; DeleteAllStatisticsAsync below takes no argument and
        /// empties the whole set.
        /// </summary>
        Task DeleteStatisticsAsync(IEnumerable<Brirefen.Statistics.Domain.StatisticsApi.Models.Statistic> statistics);

        Task DeleteAllStatisticsAsync();

        Task<IList<StatisticHeader>> GetAllStatisticHeadersAsync();

        Task<IList<string>> GetAllMaterialStateGroupsAsync();

        /// <summary>
        /// The two material lookups run in opposite directions: this one goes from a group to its
        /// types, and the one below goes from a type back to its group.
        /// </summary>
        Task<IList<string>> GetMaterialStateTypesByMaterialStateGroupAsync(string materialStateGroup);

        Task<IList<Brirefen.Statistics.Domain.StatisticsApi.Models.Statistic>> GetStatisticsByMaterialStateGroupAsync(
            string materialStateGroup);

        Task<string> GetMaterialStateGroupByMaterialStateTypeAsync(string materialStateType);

        /// <summary>
        /// Unlike its neighbours this query has no Async suffix, though it still returns a Task and
        /// must be awaited.
        /// </summary>
        Task<IList<string>> GetAllProcessSequences();

        Task<Brirefen.Statistics.Domain.StatisticsApi.Models.Statistic> GetStatisticByIdentifierAsync(
            string statisticIdentifier);

        /// <summary>
        /// Takes a sequence of domain filters and returns the list of full Statistic objects.
        /// </summary>
        Task<IList<Brirefen.Statistics.Domain.StatisticsApi.Models.Statistic>> GetStatisticsByFilterAsync(
            IEnumerable<Brirefen.Statistics.Domain.Filter> filters);

        Task<IList<BrirefenProductCharacteristicGrouping>> GetBrirefenProductCharacteristicGroupingsAsync();
    }
}
