/*
 * Describes an axis of discrete values by an identification, a name key and a list of
 * DiscreteGridline entries, exchanged as JSON under the attribute keys.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DiscreteValuesAxis
    {
        public DiscreteValuesAxis()
        {
        }

        public DiscreteValuesAxis(string identification = default(string), string nameKey = default(string), IList<DiscreteGridline> gridlines = default(IList<DiscreteGridline>))
        {
            Identification = identification;
            NameKey = nameKey;
            Gridlines = gridlines;
        }

        [JsonProperty(PropertyName = "identification")]
        public string Identification { get; set; }

        [JsonProperty(PropertyName = "nameKey")]
        public string NameKey { get; set; }

        /// <summary>
        /// The attribute key is "gridlines", spelled differently from the "gridLines" key on
        /// ContinuousAxis; serialization writes it exactly as given here.
        /// </summary>
        [JsonProperty(PropertyName = "gridlines")]
        public IList<DiscreteGridline> Gridlines { get; set; }
    }
}
