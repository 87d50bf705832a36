/*
 * Carries a named, ordered group of EnumOrderMaterialStateForm entries plus the group's own
 * nullable order, mapped to JSON through Json.NET attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class EnumOrderListMaterialStateForm
    {
        public EnumOrderListMaterialStateForm()
        {
        }

        /// <summary>
        /// The given list is stored by reference, so later edits the caller makes to it are visible
        /// through EnumOrderValues.
        /// </summary>
        public EnumOrderListMaterialStateForm (string enumName = default(string), int? order = default(int?), IList<EnumOrderMaterialStateForm> enumOrderValues = default(IList<EnumOrderMaterialStateForm>))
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
        public IList<EnumOrderMaterialStateForm> EnumOrderValues { get; private set; }
    }
}
