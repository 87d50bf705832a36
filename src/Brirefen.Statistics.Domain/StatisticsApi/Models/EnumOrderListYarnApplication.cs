/*
 * Represents a named set of EnumOrderYarnApplication entries plus the set's nullable order, with
 * each property mapped to a camel-case JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListYarnApplication
    {
        public EnumOrderListYarnApplication()
        {
        }

        public EnumOrderListYarnApplication (string enumName = default(string), int? order = default(int?), IList<EnumOrderYarnApplication> enumOrderValues = default(IList<EnumOrderYarnApplication>))
        {            
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }
        
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Order has a public setter. The name and the entries use private setters, which Json.NET
        /// fills through [JsonProperty].
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderYarnApplication> EnumOrderValues { get; private set; }
    }
}
