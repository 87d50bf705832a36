/*
 * Collects the ordered group enum values under one enum name and gives that enum its own sort
 * position; Newtonsoft.Json maps the three properties to enumName, order and enumOrderValues.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Brirefen.Statistics.Domain.Util;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class BrirefenProductCharacteristicGroupEnumOrderList
    {
        public BrirefenProductCharacteristicGroupEnumOrderList()
        {
        }

        /// <summary>
        /// The list argument is kept as the same reference, so the caller and this object share it;
        /// omitted arguments leave their properties null.
        /// </summary>
        public BrirefenProductCharacteristicGroupEnumOrderList(string enumName = default(string), int? order = default(int?), IList<BrirefenProductCharacteristicGroupEnumOrder> enumOrderValues = default(IList<BrirefenProductCharacteristicGroupEnumOrder>))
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
        public IList<BrirefenProductCharacteristicGroupEnumOrder> EnumOrderValues { get; private set; }
    }
}
