/*
 * Root of one statistic: header, description, provisional flag and chart data. The
 * StatisticExtensions checks read which of MultiLineChart, MultiPolylineChart or CandlestickCharts
 * is set.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class Statistic
    {
        public bool IsProvisional { get; set; }

        public StatisticHeader StatisticHeader { get; set; }

        public StatisticsDescription StatisticsDescription { get; set; }

        public MultiLineChart MultiLineChart { get; set; }

        public MultiPolylineChart MultiPolylineChart { get; set; }

        public IList<CandlestickChart> CandlestickCharts { get; set; }
    }
}
