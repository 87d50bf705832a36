/*
 * Bundles a name, a nullable order for the whole set and a list of
 * EnumOrderBrirefenProductCharacteristic entries, each ranked by its own order, for Json.NET
 * serialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListBrirefenProductCharacteristic
    {
        public EnumOrderListBrirefenProductCharacteristic()
        {
        }

        public EnumOrderListBrirefenProductCharacteristic (string enumName = default(string), int? order = default(int?), IList<EnumOrderBrirefenProductCharacteristic> enumOrderValues = default(IList<EnumOrderBrirefenProductCharacteristic>))
        {            
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }
        
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Order is the only property with a public setter, so the set can be renumbered after
        /// construction; outside deserialization, its name and entries cannot change.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderBrirefenProductCharacteristic> EnumOrderValues { get; private set; }
    }
}
