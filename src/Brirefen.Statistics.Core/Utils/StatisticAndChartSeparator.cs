using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Class that is able to separate statstics in statistic and chart parts
	/// </summary>
	/// <seealso cref="Brirefen.Statistics.Core.Contract.IStatisticAndChartSeparator" />
	public class StatisticAndChartSeparator : IStatisticAndChartSeparator {
		/// <summary>
		/// Splits the statistics in a statistic and a chart part.
		/// </summary>
		/// <param name="statistics">The statistics.</param>
		/// <returns>
		/// List of StatisticAndChart instances.
		/// </returns>
		public IList<StatisticWithChart> SplitChartsFromStatistic(IEnumerable<Statistic> statistics) {
			// The input statistics are changed: their charts move to the new Chart objects and are
			// cleared on the statistics. ToList runs this at once. Every StatisticHeader must be
			// set.
			return statistics.
				Select(
						f => {
							var chart = new Statistics.Domain.Chart {
								Identification = f.StatisticHeader.Identification,
								MultiLineChart = f.MultiLineChart,
								CandlestickCharts = f.CandlestickCharts,
								MultiPolylineChart = f.MultiPolylineChart
							};

							// The charts are cleared only after the references are copied;
							// reversing the order would lose them.
							f.MultiLineChart = null;
							f.CandlestickCharts = null;
							f.MultiPolylineChart = null;

							return new StatisticWithChart {
								Statistic = f,
								Chart = chart
							};
						}).
				ToList();
		}
	}
}
