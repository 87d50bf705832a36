/*
 * Holds, as JSON, one enumeration's name and optional order together with its
 * MaterialStateGroupEnumOrder values, where each value string carries its own optional order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialStateGroupEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the MaterialStateGroupEnumOrderList class.
        /// </summary>
        public MaterialStateGroupEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the MaterialStateGroupEnumOrderList class.
        /// </summary>
        public MaterialStateGroupEnumOrderList(string enumName = default(string), int? order = default(int?), IList<MaterialStateGroupEnumOrder> enumOrderValues = default(IList<MaterialStateGroupEnumOrder>))
        {
            // Arguments left out stay null, and values pass through unchecked: a missing
            // enumOrderValues stays null rather than becoming an empty list, and duplicate orders
            // are kept as given.
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<MaterialStateGroupEnumOrder> EnumOrderValues { get; private set; }
    }
}
