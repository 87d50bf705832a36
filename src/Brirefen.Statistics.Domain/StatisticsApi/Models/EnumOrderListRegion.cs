/*
 * Holds a named, ordered list of EnumOrderRegion entries and the list's own nullable order, mapped
 * to "enumName", "order" and "enumOrderValues".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListRegion
    {
        public EnumOrderListRegion()
        {
        }

        /// <summary>
        /// The list is stored as given, so a null or omitted argument leaves EnumOrderValues null.
        /// </summary>
        public EnumOrderListRegion (string enumName = default(string), int? order = default(int?), IList<EnumOrderRegion> enumOrderValues = default(IList<EnumOrderRegion>))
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
        public IList<EnumOrderRegion> EnumOrderValues { get; private set; }
    }
}
