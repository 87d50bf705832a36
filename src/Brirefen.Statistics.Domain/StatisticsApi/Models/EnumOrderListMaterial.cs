/*
 * Keeps a named collection of EnumOrderMaterial entries, whose values are Material objects, plus a
 * nullable order for the collection, serialized by Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListMaterial
    {
        public EnumOrderListMaterial()
        {
        }

        public EnumOrderListMaterial (string enumName = default(string), int? order = default(int?), IList<EnumOrderMaterial> enumOrderValues = default(IList<EnumOrderMaterial>))
        {            
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }
        
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Only this property is publicly settable; the name and the entries change only through
        /// the constructor or deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderMaterial> EnumOrderValues { get; private set; }
    }
}
