/*
 * Bundles one ordering list per domain enumeration into a single JSON object, so a caller can read
 * the sort order for every category from one payload. Each of the twenty properties holds a
 * separate list object. For example, DimensionDefinitionEnumOrderList names an enumeration,
 * carries its own Order and lists value-to-position pairs. Json.NET builds the instance through
 * the parameterless constructor and fills each property from the key in its attribute; a key
 * missing from the payload leaves that property null. Apart from BlendPartOrder and MaterialOrder,
 * each property lines up with one value list in DomainModelEnums.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class DomainModelEnumOrdering
    {
        public DomainModelEnumOrdering()
        {
        }

        /// <summary>
        /// All twenty arguments are optional and are assigned one to one as given. A caller
        /// building a partial ordering can name just the lists it has, and every other property
        /// remains null, so readers must null-check each list before use.
        /// </summary>
        public DomainModelEnumOrdering(MaterialStateGroupEnumOrderList materialStateGroupOrder = default(MaterialStateGroupEnumOrderList), RawMaterialTypeEnumOrderList rawMaterialTypeOrder = default(RawMaterialTypeEnumOrderList), BlendPartEnumOrderList blendPartOrder = default(BlendPartEnumOrderList), MaterialEnumOrderList materialOrder = default(MaterialEnumOrderList), RawMaterialProcessTypeEnumOrderList rawMaterialProcessTypeOrder = default(RawMaterialProcessTypeEnumOrderList), MaterialStateTypeEnumOrderList materialStateTypeOrder = default(MaterialStateTypeEnumOrderList), AutolevelInfoEnumOrderList autolevelInfoOrder = default(AutolevelInfoEnumOrderList), MaterialStateFormEnumOrderList materialStateFormOrder = default(MaterialStateFormEnumOrderList), YarnApplicationEnumOrderList yarnApplicationOrder = default(YarnApplicationEnumOrderList), FabricApplicationEnumOrderList fabricApplicationOrder = default(FabricApplicationEnumOrderList), BrirefenProductEnumOrderList brirefenProductOrder = default(BrirefenProductEnumOrderList), BrirefenProductCharacteristicEnumOrderList brirefenProductCharacteristicOrder = default(BrirefenProductCharacteristicEnumOrderList), DimensionDefinitionEnumOrderList dimensionDefinitionOrder = default(DimensionDefinitionEnumOrderList), FinishingEnumOrderList finishingOrder = default(FinishingEnumOrderList), ProcessSequenceTypeEnumOrderList processSequenceTypeOrder = default(ProcessSequenceTypeEnumOrderList), MaterialProcessApplicationEnumOrderList materialProcessApplicationOrder = default(MaterialProcessApplicationEnumOrderList), ProductionCharacteristicEnumOrderList productionCharacteristicOrder = default(ProductionCharacteristicEnumOrderList), RegionEnumOrderList regionOrder = default(RegionEnumOrderList), BrirefenProductCharacteristicGroupEnumOrderList brirefenProductCharacteristicGroupOrder = default(BrirefenProductCharacteristicGroupEnumOrderList), UnitEnumOrderList unitOrder = default(UnitEnumOrderList))
        {
            MaterialStateGroupOrder = materialStateGroupOrder;
            RawMaterialTypeOrder = rawMaterialTypeOrder;
            BlendPartOrder = blendPartOrder;
            MaterialOrder = materialOrder;
            RawMaterialProcessTypeOrder = rawMaterialProcessTypeOrder;
            MaterialStateTypeOrder = materialStateTypeOrder;
            // The key is "autolevelInfoOrder" with a lower-case "l", while DomainModelEnums uses
            // "autoLevelInfos"; code that derives one key from the other cannot rely on the casing
            // matching.
            AutolevelInfoOrder = autolevelInfoOrder;
            MaterialStateFormOrder = materialStateFormOrder;
            YarnApplicationOrder = yarnApplicationOrder;
            FabricApplicationOrder = fabricApplicationOrder;
            BrirefenProductOrder = brirefenProductOrder;
            BrirefenProductCharacteristicOrder = brirefenProductCharacteristicOrder;
            DimensionDefinitionOrder = dimensionDefinitionOrder;
            FinishingOrder = finishingOrder;
            ProcessSequenceTypeOrder = processSequenceTypeOrder;
            MaterialProcessApplicationOrder = materialProcessApplicationOrder;
            ProductionCharacteristicOrder = productionCharacteristicOrder;
            RegionOrder = regionOrder;
            BrirefenProductCharacteristicGroupOrder = brirefenProductCharacteristicGroupOrder;
            UnitOrder = unitOrder;
        }

        [JsonProperty(PropertyName = "materialStateGroupOrder")]
        public MaterialStateGroupEnumOrderList MaterialStateGroupOrder { get; set; }

        [JsonProperty(PropertyName = "rawMaterialTypeOrder")]
        public RawMaterialTypeEnumOrderList RawMaterialTypeOrder { get; set; }

        /// <summary>
        /// BlendPartOrder and MaterialOrder have no counterpart list in DomainModelEnums, so their
        /// values cannot be cross-checked against that class.
        /// </summary>
        [JsonProperty(PropertyName = "blendPartOrder")]
        public BlendPartEnumOrderList BlendPartOrder { get; set; }

        [JsonProperty(PropertyName = "materialOrder")]
        public MaterialEnumOrderList MaterialOrder { get; set; }

        [JsonProperty(PropertyName = "rawMaterialProcessTypeOrder")]
        public RawMaterialProcessTypeEnumOrderList RawMaterialProcessTypeOrder { get; set; }

        [JsonProperty(PropertyName = "materialStateTypeOrder")]
        public MaterialStateTypeEnumOrderList MaterialStateTypeOrder { get; set; }

        [JsonProperty(PropertyName = "autolevelInfoOrder")]
        public AutolevelInfoEnumOrderList AutolevelInfoOrder { get; set; }

        [JsonProperty(PropertyName = "materialStateFormOrder")]
        public MaterialStateFormEnumOrderList MaterialStateFormOrder { get; set; }

        [JsonProperty(PropertyName = "yarnApplicationOrder")]
        public YarnApplicationEnumOrderList YarnApplicationOrder { get; set; }

        [JsonProperty(PropertyName = "fabricApplicationOrder")]
        public FabricApplicationEnumOrderList FabricApplicationOrder { get; set; }

        /// <summary>
        /// BrirefenProductOrder, BrirefenProductCharacteristicOrder and the group list below all
        /// carry the product prefix in their JSON keys. Renaming a property leaves the payload
        /// unchanged, but editing a key string breaks reading of existing payloads.
        /// </summary>
        [JsonProperty(PropertyName = "brirefenProductOrder")]
        public BrirefenProductEnumOrderList BrirefenProductOrder { get; set; }

        [JsonProperty(PropertyName = "brirefenProductCharacteristicOrder")]
        public BrirefenProductCharacteristicEnumOrderList BrirefenProductCharacteristicOrder { get; set; }

        /// <summary>
        /// DimensionDefinitionEnumOrderList has private setters on EnumName and EnumOrderValues.
        /// Once this object is deserialized, those parts can be replaced only by assigning a whole
        /// new list object to this property.
        /// </summary>
        [JsonProperty(PropertyName = "dimensionDefinitionOrder")]
        public DimensionDefinitionEnumOrderList DimensionDefinitionOrder { get; set; }

        [JsonProperty(PropertyName = "finishingOrder")]
        public FinishingEnumOrderList FinishingOrder { get; set; }

        [JsonProperty(PropertyName = "processSequenceTypeOrder")]
        public ProcessSequenceTypeEnumOrderList ProcessSequenceTypeOrder { get; set; }

        [JsonProperty(PropertyName = "materialProcessApplicationOrder")]
        public MaterialProcessApplicationEnumOrderList MaterialProcessApplicationOrder { get; set; }

        [JsonProperty(PropertyName = "productionCharacteristicOrder")]
        public ProductionCharacteristicEnumOrderList ProductionCharacteristicOrder { get; set; }

        [JsonProperty(PropertyName = "regionOrder")]
        public RegionEnumOrderList RegionOrder { get; set; }

        /// <summary>
        /// Distinct from BrirefenProductCharacteristicOrder: one orders characteristic groups, the
        /// other individual characteristics, each under its own JSON key.
        /// </summary>
        [JsonProperty(PropertyName = "brirefenProductCharacteristicGroupOrder")]
        public BrirefenProductCharacteristicGroupEnumOrderList BrirefenProductCharacteristicGroupOrder { get; set; }

        [JsonProperty(PropertyName = "unitOrder")]
        public UnitEnumOrderList UnitOrder { get; set; }
    }
}
