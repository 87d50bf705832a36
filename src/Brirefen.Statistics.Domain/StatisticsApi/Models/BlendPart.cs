using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// A part of an array blend.
    /// </summary>
    /// <remarks>
    /// Defined in:
    /// BlendPart.cs
    /// </remarks>
    public class BlendPart
    {
        /// <summary>
        /// Initializes a new instance of the BlendPart class.
        /// </summary>
        public BlendPart() { }

        /// <summary>
        /// Initializes a new instance of the BlendPart class.
        /// </summary>
        /// <param name="material">The value of the material</param>
        /// <param name="partPercentMin">The minimum part in the blend</param>
        /// <param name="partPercentMax">The maximum part in the blend</param>
        public BlendPart(Material material = default(Material), double? partPercentMin = default(double?), double? partPercentMax = default(double?))
        {
            this.Material = material;
            // PartPercentMin and PartPercentMax bound this material's share of the blend in
            // percent; for example, 30 and 40 mean it makes up 30 % to 40 %. The constructor does
            // not check that min is at most max or that either bound lies between 0 and 100. Null
            // leaves that bound unset.
            PartPercentMin = partPercentMin;
            PartPercentMax = partPercentMax;
        }

        /// <summary>
        /// The value of the material
        /// </summary>
        [JsonProperty(PropertyName = "material")]
        public Material Material { get; set; }

        /// <summary>
        /// The minimum part in the blend
        /// </summary>
        [JsonProperty(PropertyName = "partPercentMin")]
        public double? PartPercentMin { get; set; }

        /// <summary>
        /// The maximum part in the blend
        /// </summary>
        [JsonProperty(PropertyName = "partPercentMax")]
        public double? PartPercentMax { get; set; }

    }
}
