/*
 * Maps one enumeration's name and optional order with its ProcessSequenceTypeEnumOrder values,
 * each a value string with its own optional order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class ProcessSequenceTypeEnumOrderList
    {
        /// <summary>
        /// Initializes a new instance of the ProcessSequenceTypeEnumOrderList
        /// class.
        /// </summary>
        public ProcessSequenceTypeEnumOrderList() { }

        /// <summary>
        /// Initializes a new instance of the ProcessSequenceTypeEnumOrderList
        /// class.
        /// </summary>
        public ProcessSequenceTypeEnumOrderList(string enumName = default(string), int? order = default(int?), IList<ProcessSequenceTypeEnumOrder> enumOrderValues = default(IList<ProcessSequenceTypeEnumOrder>))
        {
            // Json.NET builds this type through the parameterless constructor and then sets
            // properties, including the privately settable ones marked JsonProperty, so this
            // constructor runs only when code calls it directly.
            EnumName = enumName;
            Order = order;
            EnumOrderValues = enumOrderValues;
        }

        [JsonProperty(PropertyName = "enumName")]
        public string EnumName { get; private set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "enumOrderValues")]
        public IList<ProcessSequenceTypeEnumOrder> EnumOrderValues { get; private set; }
    }
}
