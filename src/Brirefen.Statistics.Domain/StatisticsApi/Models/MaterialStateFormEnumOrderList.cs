/*
 * Maps a JSON object carrying an enumeration name, an optional order for it and the
 * MaterialStateFormEnumOrder entries that each pair one value string with its own order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialStateFormEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the MaterialStateFormEnumOrderList class.
        /// </summary>
        public MaterialStateFormEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the MaterialStateFormEnumOrderList class.
        /// </summary>
        public MaterialStateFormEnumOrderList(string enumName = default(string), int? order = default(int?), IList<MaterialStateFormEnumOrder> enumOrderValues = default(IList<MaterialStateFormEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        /// <summary>
        /// EnumName and EnumOrderValues have private setters, yet Json.NET still fills them on
        /// deserializing because each carries JsonProperty; only Order can be reassigned by outside
        /// code.
        /// </summary>
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<MaterialStateFormEnumOrder> EnumOrderValues { get; private set; }
    }
}
