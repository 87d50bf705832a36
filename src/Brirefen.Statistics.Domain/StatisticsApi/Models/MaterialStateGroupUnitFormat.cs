using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class MaterialStateGroupUnitFormat
    {
        /// <summary>
        /// Initializes a new instance of the MaterialStateGroupUnitFormat class.
        /// </summary>
        public MaterialStateGroupUnitFormat() { }

        /// <summary>
        /// Initializes a new instance of the MaterialStateGroupUnitFormat class.
        /// </summary>
        public MaterialStateGroupUnitFormat(string materialStateGroup = default(string), string unit = default(string), string numberFormat = default(string))
        {
            MaterialStateGroup = materialStateGroup;
            Unit = unit;
            NumberFormat = numberFormat;
        }

        /// <summary>
        /// The JSON key comes from each PropertyName string, so the C# names can change freely, but
        /// editing these strings changes what is read and written.
        /// </summary>
        [JsonProperty(PropertyName = "materialStateGroup")]
        public string MaterialStateGroup { get; set; }

        /// <summary>
        /// All three fields are free strings; absent ones stay null and no format is checked here.
        /// </summary>
        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        [JsonProperty(PropertyName = "numberFormat")]
        public string NumberFormat { get; set; }
    }
}
