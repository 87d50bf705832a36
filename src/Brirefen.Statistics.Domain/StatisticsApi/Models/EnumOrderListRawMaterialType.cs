/*
 * Ties an enum name and a nullable order for the set to a list of EnumOrderRawMaterialType
 * entries, for JSON mapping.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListRawMaterialType
    {
        public EnumOrderListRawMaterialType()
        {
        }

        public EnumOrderListRawMaterialType (string enumName = default(string), int? order = default(int?), IList<EnumOrderRawMaterialType> enumOrderValues = default(IList<EnumOrderRawMaterialType>))
        {            
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }
        
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Order is the only publicly settable property here; the others are set by the constructor
        /// or by Json.NET through [JsonProperty].
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderRawMaterialType> EnumOrderValues { get; private set; }
    }
}
