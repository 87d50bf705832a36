/*
 * Stores one setting as a key and value pair, scoped to an application and a user, with the time
 * it was last updated, for JSON exchange.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    public class SettingPair
    {
        /// <summary>
        /// Initializes a new instance of the SettingPair class.
        /// </summary>
        public SettingPair() { }

        /// <summary>
        /// Initializes a new instance of the SettingPair class.
        /// </summary>
        public SettingPair(string applicationId = default(string), string user = default(string), string key = default(string), string value = default(string), System.DateTime? lastUpdate = default(System.DateTime?))
        {
            ApplicationId = applicationId;
            User = user;
            Key = key;
            Value = value;
            LastUpdate = lastUpdate;
        }

        [JsonProperty(PropertyName = "applicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty(PropertyName = "user")]
        public string User { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        /// <summary>
        /// Value is kept as plain text. Any structured setting must be encoded into this string and
        /// decoded by the caller.
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "lastUpdate")]
        public System.DateTime? LastUpdate { get; set; }
    }
}
