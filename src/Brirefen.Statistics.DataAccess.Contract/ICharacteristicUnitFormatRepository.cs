/*
 * Contract that stores CharacteristicUnitFormat entries in bulk and answers lookups by product and
 * characteristic.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface ICharacteristicUnitFormatRepository : IRepository
    {
        Task<int> UpdateCharacteristicUnitFormatsAsync(
            IEnumerable<CharacteristicUnitFormat> characteristicUnitFormats);

        /// <summary>
        /// Lookup key is the triple product, characteristic and unit, and the result is a number
        /// format string.
        /// </summary>
        Task<string> GetNumberFormatAsync(string brirefenProduct, string characteristic, string unit);

        /// <summary>
        /// Uses the same product and characteristic pair as the format lookup, without a unit, and
        /// returns the unit names.
        /// </summary>
        Task<IList<string>> GetUnitsAsync(string brirefenProduct, string characteristic);
    }
}
