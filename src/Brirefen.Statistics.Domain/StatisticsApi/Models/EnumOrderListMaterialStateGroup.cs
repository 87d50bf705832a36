/*
 * Represents a named list of EnumOrderMaterialStateGroup entries with a nullable order ranking the
 * list itself, read from and written to JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListMaterialStateGroup
    {
        public EnumOrderListMaterialStateGroup()
        {
        }

        public EnumOrderListMaterialStateGroup (string enumName = default(string), int? order = default(int?), IList<EnumOrderMaterialStateGroup> enumOrderValues = default(IList<EnumOrderMaterialStateGroup>))
        {            
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }
        
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Order can be reassigned freely. EnumName and EnumOrderValues have private setters, which
        /// Json.NET still fills because of [JsonProperty].
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderMaterialStateGroup> EnumOrderValues { get; private set; }
    }
}
