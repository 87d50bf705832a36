/*
 * Wraps a single nullable timestamp under "statisticsLastUpdateUtc", which stays null when the
 * JSON omits it or no argument is passed.
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class LastUpdates
    {
        public LastUpdates()
        {
        }

        public LastUpdates (System.DateTime? statisticsLastUpdateUtc = default(System.DateTime?))
        {            
            StatisticsLastUpdateUtc = statisticsLastUpdateUtc;
        }
        
        [JsonProperty(PropertyName = "statisticsLastUpdateUtc")]
        public System.DateTime? StatisticsLastUpdateUtc { get; set; }
    }
}
