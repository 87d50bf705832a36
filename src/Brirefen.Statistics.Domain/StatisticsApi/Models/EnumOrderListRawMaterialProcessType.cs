/*
 * Groups EnumOrderRawMaterialProcessType entries, each a string with an order, under an enum name
 * and a nullable order of its own, serialized with Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListRawMaterialProcessType
    {
        public EnumOrderListRawMaterialProcessType()
        {
        }

        /// <summary>
        /// Any argument left out stays null, including the list; a list that is given is stored by
        /// reference.
        /// </summary>
        public EnumOrderListRawMaterialProcessType (string enumName = default(string), int? order = default(int?), IList<EnumOrderRawMaterialProcessType> enumOrderValues = default(IList<EnumOrderRawMaterialProcessType>))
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
        public IList<EnumOrderRawMaterialProcessType> EnumOrderValues { get; private set; }
    }
}
