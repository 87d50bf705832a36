/*
 * Pairs a full Material object, rather than a string, with a nullable order, mapped to "enumValue"
 * and "order".
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class MaterialEnumOrder
    {
        public MaterialEnumOrder()
        {
        }

        public MaterialEnumOrder (Material enumValue = default(Material), int? order = default(int?))
        {            
            EnumValue = enumValue;
            Order = order;
        }
        
        /// <summary>
        /// EnumValue has a public setter while Order stays private, so the material can be replaced
        /// after construction but its position cannot.
        /// </summary>
        [JsonProperty(PropertyName = "enumValue")]
        public Material EnumValue { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
