/*
 * Groups the ordered entries for the autolevel-info enumeration under an enumeration name and the
 * list's own sort position. EnumName and EnumOrderValues have private setters and are filled only
 * by the constructor or by Json.NET. Order can still be changed afterwards.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class EnumOrderListAutolevelInfo
    {
        public EnumOrderListAutolevelInfo()
        {
        }

        public EnumOrderListAutolevelInfo(string enumName = default(string), int? order = default(int?), IList<EnumOrderAutolevelInfo> enumOrderValues = default(IList<EnumOrderAutolevelInfo>))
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
        /// The list is stored as given; items can still be added or removed through the IList even
        /// though the property itself cannot be reassigned from outside.
        /// </summary>
        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<EnumOrderAutolevelInfo> EnumOrderValues { get; private set; }
    }
}
