/*
 * Stores one translated text for an application key in one language, with a comment and the time
 * it was last updated, as exchanged in JSON. All properties are settable and optional.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    public class TranslationEntry
    {
        /// <summary>
        /// Initializes a new instance of the TranslationEntry class.
        /// </summary>
        public TranslationEntry() { }

        /// <summary>
        /// Initializes a new instance of the TranslationEntry class.
        /// </summary>
        public TranslationEntry(string applicationId = default(string), string key = default(string), string language = default(string), string translation = default(string), string comment = default(string), System.DateTime? lastUpdate = default(System.DateTime?))
        {
            // A translation is identified by application id, key and language together.
            // Translation holds the text and Comment holds any note.
            ApplicationId = applicationId;
            Key = key;
            Language = language;
            Translation = translation;
            Comment = comment;
            LastUpdate = lastUpdate;
        }

        [JsonProperty(PropertyName = "applicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "translation")]
        public string Translation { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "lastUpdate")]
        public System.DateTime? LastUpdate { get; set; }
    }
}
