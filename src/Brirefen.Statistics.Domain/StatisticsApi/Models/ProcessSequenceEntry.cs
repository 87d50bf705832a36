using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class ProcessSequenceEntry
    {
        /// <summary>
        /// Initializes a new instance of the ProcessSequenceEntry class.
        /// </summary>
        public ProcessSequenceEntry() { }

        /// <summary>
        /// Initializes a new instance of the ProcessSequenceEntry class.
        /// </summary>
        public ProcessSequenceEntry(string materialStateType = default(string), int? order = default(int?))
        {
            MaterialStateType = materialStateType;
            Order = order;
        }

        [JsonProperty(PropertyName = "materialStateType")]
        public string MaterialStateType { get; set; }

        /// <summary>
        /// Order is nullable and not checked for gaps or duplicates, so code sorting entries by it
        /// needs a rule for null.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }
    }
}
