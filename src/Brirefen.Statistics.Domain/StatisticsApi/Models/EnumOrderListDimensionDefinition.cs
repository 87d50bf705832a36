/*
 * Holds the ordered dimension-definition entries with an enumeration name and the list's own
 * position. It has the same shape as DimensionDefinitionEnumOrderList but holds
 * EnumOrderDimensionDefinition items. EnumName and EnumOrderValues are settable only by the
 * constructor or deserialization.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class EnumOrderListDimensionDefinition
    {
        public EnumOrderListDimensionDefinition()
        {
        }

        public EnumOrderListDimensionDefinition(string enumName = default(string), int? order = default(int?), IList<EnumOrderDimensionDefinition> enumOrderValues = default(IList<EnumOrderDimensionDefinition>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderDimensionDefinition> EnumOrderValues { get; private set; }
    }
}
