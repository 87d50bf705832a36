/*
 * Builds a drawable chart from a statistic and its per-chart options.
 */
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Contract.Factory
{
    public interface IChartFactory
    {
        IChart CreateChart(Statistic statistic, ChartConfig config);
    }
}
