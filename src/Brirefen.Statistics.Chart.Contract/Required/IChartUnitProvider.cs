/*
 * Returns the Unit to use for a given statistic.
 */
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Chart.Contract.Required
{
    public interface IChartUnitProvider
    {
        Unit GetUnit(Statistic statistic);
    }
}
