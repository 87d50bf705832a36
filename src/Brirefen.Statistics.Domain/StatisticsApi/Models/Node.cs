using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class Node
    {
        /// <summary>
        /// Initializes a new instance of the Node class.
        /// </summary>
        public Node() { }

        /// <summary>
        /// Initializes a new instance of the Node class.
        /// </summary>
        public Node(string horizontalKey = default(string), double? verticalValue = default(double?))
        {
            HorizontalKey = horizontalKey;
            VerticalValue = verticalValue;
        }

        [JsonProperty(PropertyName = "horizontalKey")]
        public string HorizontalKey { get; set; }

        /// <summary>
        /// VerticalValue is nullable, so a node can arrive with a key but no value; plotting code
        /// must handle null.
        /// </summary>
        [JsonProperty(PropertyName = "verticalValue")]
        public double? VerticalValue { get; set; }
    }
}
