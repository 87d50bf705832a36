/*
 * Collects the ordered yarn application enum values under one enum name with its own sort
 * position, mapped to enumName, order and enumOrderValues by Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Brirefen.Statistics.Domain.Util;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class YarnApplicationEnumOrderList
    {
        public YarnApplicationEnumOrderList()
        {
        }

        public YarnApplicationEnumOrderList(string enumName = default(string), int? order = default(int?), IList<YarnApplicationEnumOrder> enumOrderValues = default(IList<YarnApplicationEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// Holds the list passed to the constructor, not a copy; the private setter means a new
        /// list can only come from the constructor or a JSON read.
        /// </summary>
        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<YarnApplicationEnumOrder> EnumOrderValues { get; private set; }
    }
}
