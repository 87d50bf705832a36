/*
 * Pairs the name and optional order of one enumeration with its ProductionCharacteristicEnumOrder
 * values, each a string and an order, in the JSON layout given by the JsonProperty names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class ProductionCharacteristicEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ProductionCharacteristicEnumOrderList class.
        /// </summary>
        public ProductionCharacteristicEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the
        /// ProductionCharacteristicEnumOrderList class.
        /// </summary>
        public ProductionCharacteristicEnumOrderList(string enumName = default(string), int? order = default(int?), IList<ProductionCharacteristicEnumOrder> enumOrderValues = default(IList<ProductionCharacteristicEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// The setter is private, but the IList it returns can still be added to or cleared by any
        /// caller, and a list handed to the constructor is shared rather than copied.
        /// </summary>
        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<ProductionCharacteristicEnumOrder> EnumOrderValues { get; private set; }
    }
}
