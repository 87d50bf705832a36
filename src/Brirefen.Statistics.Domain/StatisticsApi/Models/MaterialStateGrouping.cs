/*
 * Maps a JSON group entry that gives a material state group name, its optional order and the list
 * of material state type strings placed in that group.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialStateGrouping
    {
        /// <summary>
        /// Initializes a new instance of the MaterialStateGrouping class.
        /// </summary>
        public MaterialStateGrouping() { }

        /// <summary>
        /// Initializes a new instance of the MaterialStateGrouping class.
        /// </summary>
        public MaterialStateGrouping(string materialStateGroup = default(string), int? order = default(int?), IList<string> materialStateTypes = default(IList<string>))
        {
            // Unlike the EnumOrderList models, every property here has a public setter, so outside
            // code may reassign any of them after construction; the list passed in is kept by
            // reference.
            MaterialStateGroup = materialStateGroup;
            Order = order;
            MaterialStateTypes = materialStateTypes;
        }

        [JsonProperty(PropertyName = "materialStateGroup")]
        public string MaterialStateGroup { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "materialStateTypes")]
        public IList<string> MaterialStateTypes { get; set; }
    }
}
