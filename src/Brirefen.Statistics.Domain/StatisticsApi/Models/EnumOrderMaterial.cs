/*
 * Pairs a Material object, not a string, with a nullable order; both have private setters and map
 * to "enumValue" and "order".
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderMaterial
    {
        public EnumOrderMaterial()
        {
        }

        /// <summary>
        /// The Material is stored by reference, so changes made to it through other references show
        /// here.
        /// </summary>
        public EnumOrderMaterial (Material enumValue = default(Material), int? order = default(int?))
        {            
            EnumValue = enumValue;
            Order = order;
        }
        
        [JsonProperty(PropertyName = "enumValue")]
        public Material EnumValue { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }
    }
}
