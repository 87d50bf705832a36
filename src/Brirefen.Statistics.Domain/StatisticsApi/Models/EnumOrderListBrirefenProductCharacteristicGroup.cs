/*
 * Gathers EnumOrderBrirefenProductCharacteristicGroup entries under a string name, with a nullable
 * order ranking the whole set, mapped to "enumName", "order" and "enumOrderValues".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListBrirefenProductCharacteristicGroup
    {
        public EnumOrderListBrirefenProductCharacteristicGroup()
        {
        }

        /// <summary>
        /// Every argument defaults to null. The list is stored as the same instance, not copied,
        /// and its entries are not checked for nulls or duplicates.
        /// </summary>
        public EnumOrderListBrirefenProductCharacteristicGroup (string enumName = default(string), int? order = default(int?), IList<EnumOrderBrirefenProductCharacteristicGroup> enumOrderValues = default(IList<EnumOrderBrirefenProductCharacteristicGroup>))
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
        public IList<EnumOrderBrirefenProductCharacteristicGroup> EnumOrderValues { get; private set; }
    }
}
