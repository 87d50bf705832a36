/*
 * Collects EnumOrderUnit entries under a name, together with a nullable order for the collection,
 * exchanged as JSON through Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListUnit
    {
        public EnumOrderListUnit()
        {
        }

        /// <summary>
        /// Passed values are stored without checks, and the list keeps the caller's instance rather
        /// than a copy.
        /// </summary>
        public EnumOrderListUnit (string enumName = default(string), int? order = default(int?), IList<EnumOrderUnit> enumOrderValues = default(IList<EnumOrderUnit>))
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
        public IList<EnumOrderUnit> EnumOrderValues { get; private set; }
    }
}
