/*
 * Bundles one statistic as delivered in JSON: a StatisticHeader, a provisional flag, a
 * StatisticsDescription and its chart data, which may come as a MultiLineChart, a
 * MultiPolylineChart and a list of CandlestickChart objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class Statistic
    {
        /// <summary>
        /// Initializes a new instance of the Statistic class.
        /// </summary>
        public Statistic() { }

        /// <summary>
        /// Initializes a new instance of the Statistic class.
        /// </summary>
        public Statistic(StatisticHeader statisticHeader = default(StatisticHeader), bool? isProvisional = default(bool?), StatisticsDescription statisticsDescription = default(StatisticsDescription), MultiLineChart multiLineChart = default(MultiLineChart), MultiPolylineChart multiPolylineChart = default(MultiPolylineChart), IList<CandlestickChart> candlestickCharts = default(IList<CandlestickChart>))
        {
            // All six arguments default to null, and the objects and the candlestick list are
            // stored by reference, not copied.
            StatisticHeader = statisticHeader;
            IsProvisional = isProvisional;
            StatisticsDescription = statisticsDescription;
            MultiLineChart = multiLineChart;
            MultiPolylineChart = multiPolylineChart;
            CandlestickCharts = candlestickCharts;
        }

        [JsonProperty(PropertyName = "statisticHeader")]
        public StatisticHeader StatisticHeader { get; set; }

        /// <summary>
        /// Nullable, so a payload without isProvisional leaves null, which differs from an explicit
        /// false.
        /// </summary>
        [JsonProperty(PropertyName = "isProvisional")]
        public bool? IsProvisional { get; set; }

        [JsonProperty(PropertyName = "statisticsDescription")]
        public StatisticsDescription StatisticsDescription { get; set; }

        /// <summary>
        /// Nothing in this class ties the three chart properties together: any, all or none of them
        /// may be set.
        /// </summary>
        [JsonProperty(PropertyName = "multiLineChart")]
        public MultiLineChart MultiLineChart { get; set; }

        [JsonProperty(PropertyName = "multiPolylineChart")]
        public MultiPolylineChart MultiPolylineChart { get; set; }

        [JsonProperty(PropertyName = "candlestickCharts")]
        public IList<CandlestickChart> CandlestickCharts { get; set; }
    }
}
