/*
 * Lists the ordered product enum values for one enum name, which has its own sort position;
 * Newtonsoft.Json maps them to enumName, order and enumOrderValues.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Brirefen.Statistics.Domain.Util;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class BrirefenProductEnumOrderList
    {
        public BrirefenProductEnumOrderList()
        {
        }

        public BrirefenProductEnumOrderList(string enumName = default(string), int? order = default(int?), IList<BrirefenProductEnumOrder> enumOrderValues = default(IList<BrirefenProductEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Unlike EnumName and EnumOrderValues, this has a public setter, so the enum's own
        /// position can be changed after construction.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<BrirefenProductEnumOrder> EnumOrderValues { get; private set; }
    }
}
