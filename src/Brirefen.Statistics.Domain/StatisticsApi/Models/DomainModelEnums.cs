/*
 * Carries the allowed values for each domain category as eighteen plain string lists in one JSON
 * payload, such as the units, regions and dimension definitions a client can choose from. Json.NET
 * creates it with the parameterless constructor and fills each list from the key in its attribute.
 * A missing key leaves the list null rather than empty. The lists carry no sort positions; those
 * travel separately in DomainModelEnumOrdering, which has a property for each of these categories.
 * Nothing here checks for duplicates or ties a value in one list to another.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DomainModelEnums
    {
        public DomainModelEnums()
        {
        }

        /// <summary>
        /// Every argument is optional and assigned as given, so a caller can build a partial set
        /// and lists not passed stay null. Because the list objects are stored rather than copied,
        /// later changes to a passed list show through here.
        /// </summary>
        public DomainModelEnums(IList<string> units = default(IList<string>), IList<string> brirefenProductCharacteristics = default(IList<string>), IList<string> regions = default(IList<string>), IList<string> yarnApplications = default(IList<string>), IList<string> materialStateTypes = default(IList<string>), IList<string> fabricApplications = default(IList<string>), IList<string> rawMaterialProcessTypes = default(IList<string>), IList<string> materialStateForms = default(IList<string>), IList<string> autoLevelInfos = default(IList<string>), IList<string> dimensionDefinitions = default(IList<string>), IList<string> finishings = default(IList<string>), IList<string> brirefenProducts = default(IList<string>), IList<string> rawMaterialTypes = default(IList<string>), IList<string> productionCharacteristics = default(IList<string>), IList<string> materialStateGroups = default(IList<string>), IList<string> processSequenceTypes = default(IList<string>), IList<string> materialProcessApplications = default(IList<string>), IList<string> brirefenProductCharacteristicGroups = default(IList<string>))
        {
            Units = units;
            BrirefenProductCharacteristics = brirefenProductCharacteristics;
            Regions = regions;
            YarnApplications = yarnApplications;
            MaterialStateTypes = materialStateTypes;
            FabricApplications = fabricApplications;
            RawMaterialProcessTypes = rawMaterialProcessTypes;
            MaterialStateForms = materialStateForms;
            AutoLevelInfos = autoLevelInfos;
            DimensionDefinitions = dimensionDefinitions;
            Finishings = finishings;
            BrirefenProducts = brirefenProducts;
            RawMaterialTypes = rawMaterialTypes;
            ProductionCharacteristics = productionCharacteristics;
            MaterialStateGroups = materialStateGroups;
            ProcessSequenceTypes = processSequenceTypes;
            MaterialProcessApplications = materialProcessApplications;
            BrirefenProductCharacteristicGroups = brirefenProductCharacteristicGroups;
        }

        /// <summary>
        /// Unit strings of the same kind as CharacteristicUnitFormat.Unit; the two are not linked
        /// in code.
        /// </summary>
        [JsonProperty(PropertyName = "units")]
        public IList<string> Units { get; set; }

        [JsonProperty(PropertyName = "brirefenProductCharacteristics")]
        public IList<string> BrirefenProductCharacteristics { get; set; }

        [JsonProperty(PropertyName = "regions")]
        public IList<string> Regions { get; set; }

        [JsonProperty(PropertyName = "yarnApplications")]
        public IList<string> YarnApplications { get; set; }

        [JsonProperty(PropertyName = "materialStateTypes")]
        public IList<string> MaterialStateTypes { get; set; }

        [JsonProperty(PropertyName = "fabricApplications")]
        public IList<string> FabricApplications { get; set; }

        [JsonProperty(PropertyName = "rawMaterialProcessTypes")]
        public IList<string> RawMaterialProcessTypes { get; set; }

        [JsonProperty(PropertyName = "materialStateForms")]
        public IList<string> MaterialStateForms { get; set; }

        /// <summary>
        /// The key "autoLevelInfos" uses a capital "L", whereas DomainModelEnumOrdering and Chapter
        /// spell the same category "autolevelInfo". Keep each attribute string as it is, because it
        /// is what appears in the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "autoLevelInfos")]
        public IList<string> AutoLevelInfos { get; set; }

        /// <summary>
        /// These are the same kind of value stored in Chapter.DimensionDefinition and
        /// DimensionDefinitionEntry.DimensionDefinition, which both keep it as a plain string
        /// without checking it against this list.
        /// </summary>
        [JsonProperty(PropertyName = "dimensionDefinitions")]
        public IList<string> DimensionDefinitions { get; set; }

        [JsonProperty(PropertyName = "finishings")]
        public IList<string> Finishings { get; set; }

        [JsonProperty(PropertyName = "brirefenProducts")]
        public IList<string> BrirefenProducts { get; set; }

        [JsonProperty(PropertyName = "rawMaterialTypes")]
        public IList<string> RawMaterialTypes { get; set; }

        [JsonProperty(PropertyName = "productionCharacteristics")]
        public IList<string> ProductionCharacteristics { get; set; }

        [JsonProperty(PropertyName = "materialStateGroups")]
        public IList<string> MaterialStateGroups { get; set; }

        [JsonProperty(PropertyName = "processSequenceTypes")]
        public IList<string> ProcessSequenceTypes { get; set; }

        [JsonProperty(PropertyName = "materialProcessApplications")]
        public IList<string> MaterialProcessApplications { get; set; }

        [JsonProperty(PropertyName = "brirefenProductCharacteristicGroups")]
        public IList<string> BrirefenProductCharacteristicGroups { get; set; }
    }
}
