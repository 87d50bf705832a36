/*
 * Identifies an edition by a string, a nullable publication year and a version string, each read
 * from or written to JSON under the key in its attribute.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class EditionRed
    {
        public EditionRed()
        {
        }

        public EditionRed(string identification = default(string), int? yearOfPublication = default(int?), string version = default(string))
        {
            Identification = identification;
            YearOfPublication = yearOfPublication;
            Version = version;
        }

        [JsonProperty(PropertyName = "identification")]
        public string Identification { get; set; }

        /// <summary>
        /// Nullable, so a payload without a year gives null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "yearOfPublication")]
        public int? YearOfPublication { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
    }
}
