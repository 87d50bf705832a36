/*
 * Contract for unit name lists grouped by material state group: check, add, read and remove per
 * group. It does not extend IRepository, so it has no corruption flag or initialization step.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IUnitRepository
    {
        Task<bool> ContainsUnitsForMaterialStateGroupAsync(string materialStateGroup);

        Task AddUnitsForMaterialStateGroup(string materialStateGroup, IEnumerable<string> units);

        Task<IEnumerable<string>> GetUnitsForMaterialStateGroup(string materialStateGroup);

        Task RemoveUnitsForMaterialStateGroup(string materialStateGroup);
    }
}
