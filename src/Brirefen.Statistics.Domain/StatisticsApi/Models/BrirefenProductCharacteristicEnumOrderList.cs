/*
 * Groups the ordered values of one named enum and gives the enum itself a sort position,
 * serialized as enumName, order and enumOrderValues with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Brirefen.Statistics.Domain.Util;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class BrirefenProductCharacteristicEnumOrderList
    {
        public BrirefenProductCharacteristicEnumOrderList()
        {
        }

        /// <summary>
        /// Every argument is optional; the list is stored by reference, not copied, so later
        /// changes by the caller show through EnumOrderValues.
        /// </summary>
        public BrirefenProductCharacteristicEnumOrderList(string enumName = default(string), int? order = default(int?), IList<BrirefenProductCharacteristicEnumOrder> enumOrderValues = default(IList<BrirefenProductCharacteristicEnumOrder>))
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
        public IList<BrirefenProductCharacteristicEnumOrder> EnumOrderValues { get; private set; }
    }
}
