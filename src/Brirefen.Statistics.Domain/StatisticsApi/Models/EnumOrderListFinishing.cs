/*
 * Groups EnumOrderFinishing entries under an enumeration name and the list's own sort position.
 * EnumName and EnumOrderValues are fixed after construction or deserialization by their private
 * setters. Order can be reassigned, and a missing "enumOrderValues" key leaves the list null.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class EnumOrderListFinishing
    {
        public EnumOrderListFinishing()
        {
        }

        public EnumOrderListFinishing(string enumName = default(string), int? order = default(int?), IList<EnumOrderFinishing> enumOrderValues = default(IList<EnumOrderFinishing>))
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
        public IList<EnumOrderFinishing> EnumOrderValues { get; private set; }
    }
}
