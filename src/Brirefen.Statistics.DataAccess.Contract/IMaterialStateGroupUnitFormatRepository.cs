/*
 * Contract that stores MaterialStateGroupUnitFormat entries in bulk and returns a number format
 * string keyed by material state group and unit, the counterpart of the per-characteristic format
 * repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IMaterialStateGroupUnitFormatRepository : IRepository
    {
        Task<int> UpdateMaterialStateGroupUnitFormatsAsync(
            IEnumerable<MaterialStateGroupUnitFormat> materialStateGroupUnitFormats);

        Task<string> GetNumberFormatAsync(string materialStateGroup, string unit);
    }
}
