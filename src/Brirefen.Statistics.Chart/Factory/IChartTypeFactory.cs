/*
 * A factory for one kind of chart: CanHandle says whether it serves a statistic, and CreateChart
 * builds that chart with a config.
 */
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Factory
{
    public interface IChartTypeFactory
    {
        bool CanHandle(Statistic statistic);

        IChart CreateChart(Statistic statistic, ChartConfig config);
    }
}
