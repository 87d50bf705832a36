/*
 * Describes a material by a yarn material string, a raw-material process type string, and minimum
 * and maximum bounds for fineness in dtex and length in millimetres, all publicly settable and
 * exchanged as JSON.
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class Material
    {
        public Material()
        {
        }

        /// <summary>
        /// Every argument defaults to null and is stored as given; the constructor does not check
        /// that a minimum stays at or below its maximum.
        /// </summary>
        public Material (string yarnMaterial = default(string), string rawMaterialProcessType = default(string), double? finenessMinDtex = default(double?), double? finenessMaxDtex = default(double?), double? lengthMinMm = default(double?), double? lengthMaxMm = default(double?))
        {            
            YarnMaterial = yarnMaterial;
            RawMaterialProcessType = rawMaterialProcessType;
            FinenessMinDtex = finenessMinDtex;
            FinenessMaxDtex = finenessMaxDtex;
            LengthMinMm = lengthMinMm;
            LengthMaxMm = lengthMaxMm;
        }
        
        [JsonProperty(PropertyName = "yarnMaterial")]
        public string YarnMaterial { get; set; }

        [JsonProperty(PropertyName = "rawMaterialProcessType")]
        public string RawMaterialProcessType { get; set; }

        /// <summary>
        /// The unit suffixes in the property and JSON names give the scale, so values must already
        /// be in dtex or millimetres.
        /// </summary>
        [JsonProperty(PropertyName = "finenessMinDtex")]
        public double? FinenessMinDtex { get; set; }

        [JsonProperty(PropertyName = "finenessMaxDtex")]
        public double? FinenessMaxDtex { get; set; }

        [JsonProperty(PropertyName = "lengthMinMm")]
        public double? LengthMinMm { get; set; }

        [JsonProperty(PropertyName = "lengthMaxMm")]
        public double? LengthMaxMm { get; set; }
    }
}
