/*
 * Groups MaterialEnumOrder entries under a string name with a nullable order of its own, read and
 * written as JSON by Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class MaterialEnumOrderList
    {
        public MaterialEnumOrderList()
        {
        }

        /// <summary>
        /// Outside deserialization, EnumName and EnumOrderValues are fixed after construction, and
        /// only Order can be reassigned; the list is held by reference.
        /// </summary>
        public MaterialEnumOrderList (string enumName = default(string), int? order = default(int?), IList<MaterialEnumOrder> enumOrderValues = default(IList<MaterialEnumOrder>))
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
        public IList<MaterialEnumOrder> EnumOrderValues { get; private set; }
    }
}
