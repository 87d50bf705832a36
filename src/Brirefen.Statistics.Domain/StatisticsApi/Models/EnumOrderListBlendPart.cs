/*
 * Groups EnumOrderBlendPart entries under an enumeration name and a sort position for the list as
 * a whole. The name and entries are set only at construction or by Json.NET through their private
 * setters. Order stays publicly settable.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class EnumOrderListBlendPart
    {
        public EnumOrderListBlendPart()
        {
        }

        public EnumOrderListBlendPart(string enumName = default(string), int? order = default(int?), IList<EnumOrderBlendPart> enumOrderValues = default(IList<EnumOrderBlendPart>))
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
        public IList<EnumOrderBlendPart> EnumOrderValues { get; private set; }
    }
}
