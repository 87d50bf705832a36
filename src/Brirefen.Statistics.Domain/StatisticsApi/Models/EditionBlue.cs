/*
 * Identifies an edition by a string and a date range given by nullable from and to values,
 * exchanged as JSON.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class EditionBlue
    {
        public EditionBlue()
        {
        }

        public EditionBlue(string identification = default(string), DateTime? fromProperty = default(DateTime?), DateTime? to = default(DateTime?))
        {
            Identification = identification;
            FromProperty = fromProperty;
            To = to;
        }

        [JsonProperty(PropertyName = "identification")]
        public string Identification { get; set; }

        /// <summary>
        /// Bound to the JSON key "from"; the attribute string, not the property name, decides what
        /// is read and written.
        /// </summary>
        [JsonProperty(PropertyName = "from")]
        public DateTime? FromProperty { get; set; }

        [JsonProperty(PropertyName = "to")]
        public DateTime? To { get; set; }
    }
}
