/*
 * Packs EnumOrderProcessSequenceType entries under a name, with a nullable order for the whole
 * set, for JSON exchange through Json.NET property attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListProcessSequenceType
    {
        public EnumOrderListProcessSequenceType()
        {
        }

        /// <summary>
        /// The list argument is assigned directly, not copied, and the order values of its entries
        /// are not checked for gaps or duplicates.
        /// </summary>
        public EnumOrderListProcessSequenceType (string enumName = default(string), int? order = default(int?), IList<EnumOrderProcessSequenceType> enumOrderValues = default(IList<EnumOrderProcessSequenceType>))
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
        public IList<EnumOrderProcessSequenceType> EnumOrderValues { get; private set; }
    }
}
