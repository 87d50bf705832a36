/*
 * Maps a JSON object that names one enumeration, gives it an optional order and lists its values
 * as MaterialProcessApplicationEnumOrder entries, each pairing a value string with its own order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialProcessApplicationEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the MaterialProcessApplicationEnumOrderList class.
        /// </summary>
        public MaterialProcessApplicationEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the MaterialProcessApplicationEnumOrderList class.
        /// </summary>
        public MaterialProcessApplicationEnumOrderList(string enumName = default(string), int? order = default(int?), IList<MaterialProcessApplicationEnumOrder> enumOrderValues = default(IList<MaterialProcessApplicationEnumOrder>))
        {
            // All three arguments default to null, and the list is stored by reference, so later
            // changes the caller makes to it show through EnumOrderValues.
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<MaterialProcessApplicationEnumOrder> EnumOrderValues { get; private set; }
    }
}
