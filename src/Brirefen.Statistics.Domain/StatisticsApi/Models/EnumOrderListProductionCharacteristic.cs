/*
 * Holds a named set of EnumOrderProductionCharacteristic entries and the set's own nullable order,
 * with each property tied to a camel-case JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListProductionCharacteristic
    {
        public EnumOrderListProductionCharacteristic()
        {
        }

        public EnumOrderListProductionCharacteristic (string enumName = default(string), int? order = default(int?), IList<EnumOrderProductionCharacteristic> enumOrderValues = default(IList<EnumOrderProductionCharacteristic>))
        {            
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }
        
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Only Order has a public setter, so callers can renumber a set after construction without
        /// touching its name or entries.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderProductionCharacteristic> EnumOrderValues { get; private set; }
    }
}
