/*
 * Carries one dimension definition with its sort position, a yarn-number range given by from and
 * to values, and a list of alternative unit strings, all mapped to JSON keys by the attributes.
 * The optional-argument constructor copies each value as given, so omitted members stay null.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DimensionDefinitionEntry
    {
        public DimensionDefinitionEntry()
        {
        }

        public DimensionDefinitionEntry(string dimensionDefinition = default(string), int? order = default(int?), double? yarnNumberFromNe = default(double?), double? yarnNumberToNe = default(double?), IList<string> alternativeUnits = default(IList<string>))
        {
            DimensionDefinition = dimensionDefinition;
            Order = order;
            YarnNumberFromNe = yarnNumberFromNe;
            YarnNumberToNe = yarnNumberToNe;
            AlternativeUnits = alternativeUnits;
        }

        [JsonProperty(PropertyName = "dimensionDefinition")]
        public string DimensionDefinition { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// Both range bounds are nullable and independent; the class does not require
        /// YarnNumberFromNe to be at most YarnNumberToNe.
        /// </summary>
        [JsonProperty(PropertyName = "yarnNumberFromNe")]
        public double? YarnNumberFromNe { get; set; }

        [JsonProperty(PropertyName = "yarnNumberToNe")]
        public double? YarnNumberToNe { get; set; }

        [JsonProperty(PropertyName = "alternativeUnits")]
        public IList<string> AlternativeUnits { get; set; }
    }
}
