/*
 * Sorts filter values, filter types, raw material specifications, blend items, units, blend parts
 * and statistics. Each method takes an IEnumerable and asynchronously returns an IList, so input
 * is read as a sequence and output is a materialised list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Services
{
    public interface IOrderingService
    {
        /// <summary>
        /// The filter type chooses which ordering applies to the string values.
        /// </summary>
        Task<IList<string>> OrderFilterValuesAsync(EFilterType filterType, IEnumerable<string> values);

        /// <summary>
        /// Takes no input and returns the order of the filter types themselves.
        /// </summary>
        Task<IList<EFilterType>> GetFilterTypeOrderAsync();

        Task<IList<RawMaterialFilterSpecification>> OrderRawMaterialFilterSpecificationAsync(IEnumerable<RawMaterialFilterSpecification> rawMaterialFilterSpecifications);

        Task<IList<MaterialBlendFilterItem>> OrderMaterialBlendFilterItemsAsync(IEnumerable<MaterialBlendFilterItem> materialBlendFilterItems);

        Task<IList<string>> OrderUnitsAsync(IEnumerable<string> units);

        Task<IList<BlendPart>> OrderBlendPartsAsync(IEnumerable<BlendPart> blendParts);

        Task<IList<StatisticWithChart>> OrderStatisticByBrirefenProductAsync(IEnumerable<StatisticWithChart> statistics);

        Task<IList<StatisticWithChart>> OrderStatisticsByCharacteristicAsync(IEnumerable<StatisticWithChart> statistics);

        Task<IList<Statistic>> OrderStatisticsAsync(IEnumerable<Statistic> statistics);
    }
}
