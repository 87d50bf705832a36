/*
 * Records, for one application id, when its document, icon and translation data last changed. Each
 * timestamp is nullable and stays null unless it is supplied.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    public class LastUpdates
    {
        /// <summary>
        /// Initializes a new instance of the LastUpdates class.
        /// </summary>
        public LastUpdates() { }

        /// <summary>
        /// Initializes a new instance of the LastUpdates class.
        /// </summary>
        public LastUpdates(string applicationId = default(string), System.DateTime? document = default(System.DateTime?), System.DateTime? icon = default(System.DateTime?), System.DateTime? translation = default(System.DateTime?))
        {
            ApplicationId = applicationId;
            Document = document;
            Icon = icon;
            Translation = translation;
        }

        [JsonProperty(PropertyName = "applicationId")]
        public string ApplicationId { get; set; }

        /// <summary>
        /// The three timestamps are independent, so a caller must check each one for null before
        /// comparing it.
        /// </summary>
        [JsonProperty(PropertyName = "document")]
        public System.DateTime? Document { get; set; }

        [JsonProperty(PropertyName = "icon")]
        public System.DateTime? Icon { get; set; }

        [JsonProperty(PropertyName = "translation")]
        public System.DateTime? Translation { get; set; }
    }
}
