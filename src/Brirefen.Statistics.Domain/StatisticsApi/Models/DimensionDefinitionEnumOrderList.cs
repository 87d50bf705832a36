/*
 * Names an enumeration, gives the list's own sort position and holds the ordered entries for that
 * enumeration's values. EnumName and EnumOrderValues have private setters, so after construction
 * only the constructor or Json.NET, which uses the private setter because of the attribute,
 * assigns them. Order stays publicly settable.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DimensionDefinitionEnumOrderList
    {
        public DimensionDefinitionEnumOrderList()
        {
        }

        public DimensionDefinitionEnumOrderList(string enumName = default(string), int? order = default(int?), IList<DimensionDefinitionEnumOrder> enumOrderValues = default(IList<DimensionDefinitionEnumOrder>))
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
        public IList<DimensionDefinitionEnumOrder> EnumOrderValues { get; private set; }
    }
}
