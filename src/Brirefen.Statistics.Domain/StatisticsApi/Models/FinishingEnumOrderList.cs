/*
 * Keeps a named list of FinishingEnumOrder entries and a nullable order for the list, each mapped
 * to a camel-case JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class FinishingEnumOrderList
    {
        public FinishingEnumOrderList()
        {
        }

        /// <summary>
        /// All arguments default to null and are assigned as given, so the list instance is shared
        /// with the caller.
        /// </summary>
        public FinishingEnumOrderList (string enumName = default(string), int? order = default(int?), IList<FinishingEnumOrder> enumOrderValues = default(IList<FinishingEnumOrder>))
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
        public IList<FinishingEnumOrder> EnumOrderValues { get; private set; }
    }
}
