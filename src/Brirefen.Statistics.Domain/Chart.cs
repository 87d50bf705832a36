/*
 * Chart payload for one identification, mapped to camel-case JSON names through Newtonsoft
 * attributes; it can carry a multi-line chart, a multi-polyline chart and a list of candlestick
 * charts, and each stays null when absent from the JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Domain
{
    public class Chart
    {
        [JsonProperty(PropertyName = "identification")]
        public string              Identification    { get; set; }
        [JsonProperty(PropertyName = "multiLineChart")]
        public MultiLineChart      MultiLineChart    { get; set; }
        [JsonProperty(PropertyName = "multiPolylineChart")]
        public MultiPolylineChart  MultiPolylineChart{ get; set; }
        [JsonProperty(PropertyName = "candlestickCharts")]
        public IList<CandlestickChart> CandlestickCharts { get; set; }
    }
}
