/*
 * Carries one enumeration's name, its optional order and the MaterialStateTypeEnumOrder entries
 * listing its values, each with its own order, in the JSON shape named by the JsonProperty
 * attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialStateTypeEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the MaterialStateTypeEnumOrderList class.
        /// </summary>
        public MaterialStateTypeEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the MaterialStateTypeEnumOrderList class.
        /// </summary>
        public MaterialStateTypeEnumOrderList(string enumName = default(string), int? order = default(int?), IList<MaterialStateTypeEnumOrder> enumOrderValues = default(IList<MaterialStateTypeEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        /// <summary>
        /// Private setter: outside code cannot rename the list after construction, but Json.NET
        /// still sets it during deserialization because of JsonProperty; Order, by contrast, stays
        /// publicly settable.
        /// </summary>
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<MaterialStateTypeEnumOrder> EnumOrderValues { get; private set; }
    }
}
