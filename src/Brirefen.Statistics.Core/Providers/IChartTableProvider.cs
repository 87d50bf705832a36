/*
 * Builds chart tables from a statistic: CanHandle says whether this provider applies, and creation
 * uses the given vertical axis unit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IChartTableProvider
    {
        bool CanHandle(Statistic statistic);

        Task<IList<ChartTable>> CreateChartTablesAsync(Statistic statistic, Unit verticalAxisUnit);
    }
}
