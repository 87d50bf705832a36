using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class RegionEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the RegionEnumOrderList class.
        /// </summary>
        public RegionEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the RegionEnumOrderList class.
        /// </summary>
        public RegionEnumOrderList(string enumName = default(string), int? order = default(int?), IList<RegionEnumOrder> enumOrderValues = default(IList<RegionEnumOrder>))
        {
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        /// <summary>
        /// EnumName and EnumOrderValues are set by this constructor or by Json.NET through
        /// JsonProperty, since their setters are private.
        /// </summary>
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// Null when the JSON has no enumOrderValues.
        /// </summary>
        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<RegionEnumOrder> EnumOrderValues { get; private set; }
    }
}
