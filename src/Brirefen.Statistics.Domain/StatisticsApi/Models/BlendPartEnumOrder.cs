using Newtonsoft.Json;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Describes the ordering of in an enum
    /// </summary>
    public class BlendPartEnumOrder
    {
        /// <summary>
        /// Initializes a new instance of the BlendPartEnumOrder class.
        /// </summary>
        public BlendPartEnumOrder() { }

        /// <summary>
        /// Initializes a new instance of the BlendPartEnumOrder class.
        /// </summary>
        /// <param name="enumValue">The members should be sorted by this
        /// attribute in ascending order</param>
        /// <param name="order">Gets the sorting order in an enumeration</param>
        public BlendPartEnumOrder(BlendPart enumValue = default(BlendPart), int? order = default(int?))
        {
            EnumValue = enumValue;
            // As in AutolevelInfoEnumOrder, Order has a private setter that only this constructor
            // and Json.NET deserialization (permitted by [JsonProperty]) can use. Here the enum
            // value is a whole BlendPart object, not a string.
            Order = order;
        }

        /// <summary>
        /// The members should be sorted by this attribute in ascending order
        /// </summary>
        [JsonProperty(PropertyName = "enumValue")]
        public BlendPart EnumValue { get; set; }

        /// <summary>
        /// Gets the sorting order in an enumeration
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; private set; }

    }
}
