/*
 * Bundles FabricApplicationEnumOrder entries under a name, with a nullable order ranking the
 * bundle, read and written as JSON through Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class FabricApplicationEnumOrderList
    {
        public FabricApplicationEnumOrderList()
        {
        }

        /// <summary>
        /// The list is kept by reference and defaults to null. Order can be reassigned later, but
        /// the name and the list change only through deserialization.
        /// </summary>
        public FabricApplicationEnumOrderList (string enumName = default(string), int? order = default(int?), IList<FabricApplicationEnumOrder> enumOrderValues = default(IList<FabricApplicationEnumOrder>))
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
        public IList<FabricApplicationEnumOrder> EnumOrderValues { get; private set; }
    }
}
