/*
 * Supplies axis number formats, decimal counts and unit lists for charts. Vertical axis lookups
 * use product, characteristic and unit, and horizontal ones use material state type and unit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IChartTableUnitFormatProvider
    {
        Task<string> GetVerticalAxisNumberFormatAsync(string brirefenProduct, string characteristic, string unit);

        /// <summary>
        /// The count is nullable, so callers need a fallback when no count is returned.
        /// </summary>
        Task<int?> GetVerticalAxisNumberOfDecimalsAsync(string brirefenProduct, string characteristic, string unit);

        Task<IList<string>> GetVerticalAxisUnitsAsync(string brirefenProduct, string characteristic);

        Task<string> GetHorizontalAxisNumberFormatAsync(string materialStateType, string unit);

        Task<int?> GetHorizontalAxisNumberForDecimalsAsync(string materialStateType, string unit);
    }
}
