using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class Polyline
    {
        /// <summary>
        /// Initializes a new instance of the Polyline class.
        /// </summary>
        public Polyline() { }

        /// <summary>
        /// Initializes a new instance of the Polyline class.
        /// </summary>
        public Polyline(int? percentileValue = default(int?), IList<Node> nodes = default(IList<Node>))
        {
            PercentileValue = percentileValue;
            Nodes = nodes;
        }

        [JsonProperty(PropertyName = "percentileValue")]
        public int? PercentileValue { get; set; }

        /// <summary>
        /// Nodes keep the order of the JSON array; nothing here sorts them or checks HorizontalKey
        /// for duplicates.
        /// </summary>
        [JsonProperty(PropertyName = "nodes")]
        public IList<Node> Nodes { get; set; }
    }
}
