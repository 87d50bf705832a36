/*
 * Describes one stored document entry as listed by GetDocuments, with each property bound to a
 * JSON key by Newtonsoft.Json. It holds only metadata; the file itself travels separately as a
 * stream through GetDocumentFile and PutDocument.
 */
using System;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    public partial class Document
    {
        /// <summary>
        /// Initializes a new instance of the Document class.
        /// </summary>
        public Document()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the Document class.
        /// </summary>
        public Document(string applicationId = default(string), string key = default(string), string language = default(string), string version = default(string), string startFile = default(string), int? size = default(int?), string comment = default(string), System.DateTime? lastUpdate = default(System.DateTime?))
        {
            ApplicationId = applicationId;
            Key = key;
            Language = language;
            Version = version;
            StartFile = startFile;
            // Size is nullable, so a missing size stays null instead of becoming 0. Callers must
            // check HasValue before using it as a byte count.
            Size = size;
            Comment = comment;
            LastUpdate = lastUpdate;
            // CustomInit runs last, after every field is assigned.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "applicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "startFile")]
        public string StartFile { get; set; }

        [JsonProperty(PropertyName = "size")]
        public int? Size { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// LastUpdate is nullable as well, so an entry without a timestamp yields null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "lastUpdate")]
        public System.DateTime? LastUpdate { get; set; }

    }
}
