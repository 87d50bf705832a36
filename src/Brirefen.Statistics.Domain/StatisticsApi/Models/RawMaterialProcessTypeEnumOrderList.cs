/*
 * Maps a JSON object naming one enumeration, with an optional order, and the
 * RawMaterialProcessTypeEnumOrder entries that give each of its value strings an order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class RawMaterialProcessTypeEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the RawMaterialProcessTypeEnumOrderList
        /// class.
        /// </summary>
        public RawMaterialProcessTypeEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the RawMaterialProcessTypeEnumOrderList
        /// class.
        /// </summary>
        public RawMaterialProcessTypeEnumOrderList(string enumName = default(string), int? order = default(int?), IList<RawMaterialProcessTypeEnumOrder> enumOrderValues = default(IList<RawMaterialProcessTypeEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Order is the only publicly settable property here, while each entry's own Order in
        /// RawMaterialProcessTypeEnumOrder is privately set, so outside code may change the list's
        /// order number but not an entry's order once built.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<RawMaterialProcessTypeEnumOrder> EnumOrderValues { get; private set; }
    }
}
