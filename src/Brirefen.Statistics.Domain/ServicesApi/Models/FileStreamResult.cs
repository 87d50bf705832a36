/*
 * Describes a file result for JSON transfer: a stream description, content type, download name,
 * modification time, entity tag and range flag. Every value is optional and is set through the
 * constructor or through deserialization.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    public class FileStreamResult
    {
        /// <summary>
        /// Initializes a new instance of the FileStreamResult class.
        /// </summary>
        public FileStreamResult() { }

        /// <summary>
        /// Initializes a new instance of the FileStreamResult class.
        /// </summary>
        public FileStreamResult(Stream fileStream = default(Stream), string contentType = default(string), string fileDownloadName = default(string), System.DateTime? lastModified = default(System.DateTime?), EntityTagHeaderValue entityTag = default(EntityTagHeaderValue), bool? enableRangeProcessing = default(bool?))
        {
            FileStream = fileStream;
            ContentType = contentType;
            FileDownloadName = fileDownloadName;
            LastModified = lastModified;
            EntityTag = entityTag;
            EnableRangeProcessing = enableRangeProcessing;
        }

        /// <summary>
        /// Stream resolves to the Stream model in this same namespace, which carries only
        /// capability flags, length, position and timeouts, not file bytes.
        /// </summary>
        [JsonProperty(PropertyName = "fileStream")]
        public Stream FileStream { get; set; }

        /// <summary>
        /// The private setter lets only the constructor or Json.NET, through the JsonProperty
        /// attribute, set the content type.
        /// </summary>
        [JsonProperty(PropertyName = "contentType")]
        public string ContentType { get; private set; }

        [JsonProperty(PropertyName = "fileDownloadName")]
        public string FileDownloadName { get; set; }

        [JsonProperty(PropertyName = "lastModified")]
        public System.DateTime? LastModified { get; set; }

        [JsonProperty(PropertyName = "entityTag")]
        public EntityTagHeaderValue EntityTag { get; set; }

        [JsonProperty(PropertyName = "enableRangeProcessing")]
        public bool? EnableRangeProcessing { get; set; }
    }
}
