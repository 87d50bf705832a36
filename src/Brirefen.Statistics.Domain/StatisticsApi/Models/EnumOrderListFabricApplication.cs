/*
 * Holds the ordered fabric-application entries under an enumeration name, with a sort position for
 * the whole list. Only Order has a public setter. EnumName and EnumOrderValues come from the
 * constructor or from Json.NET, and an omitted list stays null.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class EnumOrderListFabricApplication
    {
        public EnumOrderListFabricApplication()
        {
        }

        public EnumOrderListFabricApplication(string enumName = default(string), int? order = default(int?), IList<EnumOrderFabricApplication> enumOrderValues = default(IList<EnumOrderFabricApplication>))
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
        public IList<EnumOrderFabricApplication> EnumOrderValues { get; private set; }
    }
}
