/*
 * Contract that stores DimensionDefinitionEntry items in bulk and looks up a definition string by
 * a double-valued key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IDimensionDefinitionRepository : IRepository
    {
        Task<int> UpdateDimensionDefinitionsAsync(IEnumerable<DimensionDefinitionEntry> dimensionDefinitionEntries);

        Task<string> GetDimensionDefinitionByValueAsync(double numberEnglishValue);
    }
}
