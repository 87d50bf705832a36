/*
 * Describes an application icon as exchanged in JSON. It holds its owner application, key,
 * resolution, media type, size, comment and last update time. The constructor fills every property
 * except the binary data.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    public class IconEntry
    {
        /// <summary>
        /// Initializes a new instance of the IconEntry class.
        /// </summary>
        public IconEntry() { }

        /// <summary>
        /// Initializes a new instance of the IconEntry class.
        /// </summary>
        public IconEntry(string applicationId = default(string), string key = default(string), string resolution = default(string), string mediaType = default(string), int? size = default(int?), string comment = default(string), System.DateTime? lastUpdate = default(System.DateTime?))
        {
            ApplicationId = applicationId;
            Key = key;
            Resolution = resolution;
            MediaType = mediaType;
            Size = size;
            Comment = comment;
            LastUpdate = lastUpdate;
        }

        [JsonProperty(PropertyName = "applicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "resolution")]
        public string Resolution { get; set; }

        [JsonProperty(PropertyName = "mediaType")]
        public string MediaType { get; set; }

        /// <summary>
        /// Size is nullable and stays null when neither the constructor argument nor the JSON
        /// supplies it.
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public int? Size { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "lastUpdate")]
        public System.DateTime? LastUpdate { get; set; }

        /// <summary>
        /// The constructor does not take IconBinary, so it is filled only by assignment or
        /// deserialization. Json.NET writes a byte array as a base64 string.
        /// </summary>
        [JsonProperty(PropertyName = "iconBinary")]
        public byte[] IconBinary { get; set; }
    }
}
