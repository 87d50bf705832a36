using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Describes the order of in an enum type
    /// </summary>
    public class BlendPartEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the BlendPartEnumOrderList class.
        /// </summary>
        public BlendPartEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the BlendPartEnumOrderList class.
        /// </summary>
        /// <param name="enumName">EnumName</param>
        /// <param name="order">Proposal for the ordering of the enum list</param>
        /// <param name="enumOrderValues">Gets the enumeration ordering member
        /// list</param>
        public BlendPartEnumOrderList(string enumName = default(string), int? order = default(int?), IList<BlendPartEnumOrder> enumOrderValues = default(IList<BlendPartEnumOrder>))
        {
            // EnumName and EnumOrderValues can only be set here or by deserialization, since their
            // setters are private. Order remains public.
            EnumName = enumName;
            Order = order;
            // The passed list is stored by reference, not copied, and null stays null.
            EnumOrderValues = enumOrderValues;
        }

        /// <summary>
        /// Gets or sets EnumName
        /// </summary>
        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        /// <summary>
        /// Proposal for the ordering of the enum list
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// Gets the enumeration ordering member list
        /// </summary>
        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<BlendPartEnumOrder> EnumOrderValues { get; private set; }

    }
}
