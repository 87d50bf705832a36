using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class ProcessSequence
    {
        /// <summary>
        /// Initializes a new instance of the ProcessSequence class.
        /// </summary>
        public ProcessSequence() { }

        /// <summary>
        /// Initializes a new instance of the ProcessSequence class.
        /// </summary>
        public ProcessSequence(string processSequenceType = default(string), string rawMaterialProcessType = default(string), string yarnApplication = default(string), int? order = default(int?), IList<ProcessSequenceEntry> entries = default(IList<ProcessSequenceEntry>))
        {
            ProcessSequenceType = processSequenceType;
            RawMaterialProcessType = rawMaterialProcessType;
            YarnApplication = yarnApplication;
            Order = order;
            Entries = entries;
        }

        /// <summary>
        /// The three type fields are plain strings, so values the client does not know are kept as
        /// they are instead of failing deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "processSequenceType")]
        public string ProcessSequenceType { get; set; }

        [JsonProperty(PropertyName = "rawMaterialProcessType")]
        public string RawMaterialProcessType { get; set; }

        [JsonProperty(PropertyName = "yarnApplication")]
        public string YarnApplication { get; set; }

        /// <summary>
        /// This Order belongs to the sequence; each ProcessSequenceEntry has a separate Order of
        /// its own, and nothing here ties the two together or sorts Entries by it.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// Gets or sets array with process steps
        /// </summary>
        [JsonProperty(PropertyName = "entries")]
        public IList<ProcessSequenceEntry> Entries { get; set; }
    }
}
