/*
 * Resolves a Unit asynchronously, either for a whole statistic or for a material state group name.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Units;
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IChartTableUnitProvider
    {
        Task<Unit> GetUnitAsync(Statistic statistic);

        Task<Unit> GetUnitAsync(string materialStateGroup);
    }
}
