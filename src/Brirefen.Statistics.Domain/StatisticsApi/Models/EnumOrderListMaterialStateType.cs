/*
 * Combines an enum name, a nullable order for the set and a list of EnumOrderMaterialStateType
 * entries into one JSON-mapped object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListMaterialStateType
    {
        public EnumOrderListMaterialStateType()
        {
        }

        /// <summary>
        /// Omitted arguments become null, which matches the state the parameterless constructor
        /// leaves.
        /// </summary>
        public EnumOrderListMaterialStateType (string enumName = default(string), int? order = default(int?), IList<EnumOrderMaterialStateType> enumOrderValues = default(IList<EnumOrderMaterialStateType>))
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
        public IList<EnumOrderMaterialStateType> EnumOrderValues { get; private set; }
    }
}
