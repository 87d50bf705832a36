/*
 * Associates a name and a nullable position with a list of EnumOrderMaterialProcessApplication
 * entries, each holding a string value and its own position, exchanged as JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListMaterialProcessApplication
    {
        public EnumOrderListMaterialProcessApplication()
        {
        }

        /// <summary>
        /// Passing no list leaves EnumOrderValues null rather than empty, so readers must check for
        /// null before enumerating it.
        /// </summary>
        public EnumOrderListMaterialProcessApplication (string enumName = default(string), int? order = default(int?), IList<EnumOrderMaterialProcessApplication> enumOrderValues = default(IList<EnumOrderMaterialProcessApplication>))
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
        public IList<EnumOrderMaterialProcessApplication> EnumOrderValues { get; private set; }
    }
}
