/*
 * Holds one enumeration's name and optional order plus its RawMaterialTypeEnumOrder values, each
 * pairing a value string with an optional order, as mapped by the JsonProperty names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class RawMaterialTypeEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the RawMaterialTypeEnumOrderList
        /// class.
        /// </summary>
        public RawMaterialTypeEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the RawMaterialTypeEnumOrderList
        /// class.
        /// </summary>
        public RawMaterialTypeEnumOrderList(string enumName = default(string), int? order = default(int?), IList<RawMaterialTypeEnumOrder> enumOrderValues = default(IList<RawMaterialTypeEnumOrder>))
        {
            // With no arguments every property stays null; a JSON payload lacking enumOrderValues
            // likewise leaves the list null, so null and empty are both possible.
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<RawMaterialTypeEnumOrder> EnumOrderValues { get; private set; }
    }
}
