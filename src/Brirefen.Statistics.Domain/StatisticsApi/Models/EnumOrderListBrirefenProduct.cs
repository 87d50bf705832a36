/*
 * Holds one named, ordered set of EnumOrderBrirefenProduct entries: the set's name, a nullable
 * position for the set itself, and the entries, each with its own position, all under camel-case
 * JSON keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListBrirefenProduct
    {
        public EnumOrderListBrirefenProduct()
        {
        }

        /// <summary>
        /// The entries list is stored by reference, so later changes to the caller's list show
        /// here; leaving it out makes the property null.
        /// </summary>
        public EnumOrderListBrirefenProduct (string enumName = default(string), int? order = default(int?), IList<EnumOrderBrirefenProduct> enumOrderValues = default(IList<EnumOrderBrirefenProduct>))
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
        public IList<EnumOrderBrirefenProduct> EnumOrderValues { get; private set; }
    }
}
