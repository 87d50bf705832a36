/*
 * Describes what a statistic covers: two edition objects, a MaterialBlend, eleven string
 * attributes such as material state type, yarn application and process sequence type, and lists of
 * sample origins and production parameters with minimum and maximum values. The string attributes
 * are plain strings rather than C# enums, so any value in the JSON passes through unchanged.
 * Statistic holds one instance under statisticsDescription.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class StatisticsDescription
    {
        /// <summary>
        /// Initializes a new instance of the StatisticsDescription class.
        /// </summary>
        public StatisticsDescription() { }

        /// <summary>
        /// Initializes a new instance of the StatisticsDescription class.
        /// </summary>
        public StatisticsDescription(EditionRed editionRed = default(EditionRed), EditionBlue editionBlue = default(EditionBlue), string brirefenProductCharacteristic = default(string), MaterialBlend blend = default(MaterialBlend), string materialStateType = default(string), string yarnApplication = default(string), string finishing = default(string), string materialStateForm = default(string), string fabricApplication = default(string), string dimensionDefinition = default(string), string brirefenProduct = default(string), string processSequenceType = default(string), string materialProcessApplication = default(string), string autolevelInfo = default(string), IList<OriginOfSample> originOfSamples = default(IList<OriginOfSample>), IList<ProductionParameter> productionParameters = default(IList<ProductionParameter>))
        {
            // Sixteen optional parameters, each defaulting to null and copied straight to the
            // matching property; references such as the blend and the two lists are shared with
            // the caller.
            EditionRed = editionRed;
            EditionBlue = editionBlue;
            BrirefenProductCharacteristic = brirefenProductCharacteristic;
            Blend = blend;
            MaterialStateType = materialStateType;
            YarnApplication = yarnApplication;
            Finishing = finishing;
            MaterialStateForm = materialStateForm;
            FabricApplication = fabricApplication;
            DimensionDefinition = dimensionDefinition;
            BrirefenProduct = brirefenProduct;
            ProcessSequenceType = processSequenceType;
            MaterialProcessApplication = materialProcessApplication;
            AutolevelInfo = autolevelInfo;
            OriginOfSamples = originOfSamples;
            ProductionParameters = productionParameters;
        }

        [JsonProperty(PropertyName = "editionRed")]
        public EditionRed EditionRed { get; set; }

        [JsonProperty(PropertyName = "editionBlue")]
        public EditionBlue EditionBlue { get; set; }

        [JsonProperty(PropertyName = "brirefenProductCharacteristic")]
        public string BrirefenProductCharacteristic { get; set; }

        /// <summary>
        /// The JSON key is blend while the type is MaterialBlend, so the wire name stays blend only
        /// because JsonProperty fixes it, whatever the property is called.
        /// </summary>
        [JsonProperty(PropertyName = "blend")]
        public MaterialBlend Blend { get; set; }

        /// <summary>
        /// MaterialStateType, MaterialStateForm and the other string fields are free strings, and
        /// this class does no matching of them against any of the EnumOrder lists.
        /// </summary>
        [JsonProperty(PropertyName = "materialStateType")]
        public string MaterialStateType { get; set; }

        [JsonProperty(PropertyName = "yarnApplication")]
        public string YarnApplication { get; set; }

        [JsonProperty(PropertyName = "finishing")]
        public string Finishing { get; set; }

        [JsonProperty(PropertyName = "materialStateForm")]
        public string MaterialStateForm { get; set; }

        [JsonProperty(PropertyName = "fabricApplication")]
        public string FabricApplication { get; set; }

        [JsonProperty(PropertyName = "dimensionDefinition")]
        public string DimensionDefinition { get; set; }

        [JsonProperty(PropertyName = "brirefenProduct")]
        public string BrirefenProduct { get; set; }

        [JsonProperty(PropertyName = "processSequenceType")]
        public string ProcessSequenceType { get; set; }

        [JsonProperty(PropertyName = "materialProcessApplication")]
        public string MaterialProcessApplication { get; set; }

        [JsonProperty(PropertyName = "autolevelInfo")]
        public string AutolevelInfo { get; set; }

        /// <summary>
        /// Each OriginOfSample pairs a region string with a nullable share percentage; the list is
        /// null, not empty, when the JSON omits it.
        /// </summary>
        [JsonProperty(PropertyName = "originOfSamples")]
        public IList<OriginOfSample> OriginOfSamples { get; set; }

        /// <summary>
        /// Each ProductionParameter gives a production characteristic string with an optional
        /// minimum and maximum; neither bound is required, so either may be null.
        /// </summary>
        [JsonProperty(PropertyName = "productionParameters")]
        public IList<ProductionParameter> ProductionParameters { get; set; }
    }
}
