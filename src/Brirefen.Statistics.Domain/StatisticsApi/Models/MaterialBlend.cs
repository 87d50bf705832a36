/*
 * Names a blend with an identification string and holds its parts as a list of BlendPart; both are
 * publicly settable and map to "identification" and "parts".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class MaterialBlend
    {
        public MaterialBlend()
        {
        }

        /// <summary>
        /// The parts list is kept by reference, not copied, and stays null if it is left out.
        /// </summary>
        public MaterialBlend (string identification = default(string), IList<BlendPart> parts = default(IList<BlendPart>))
        {            
            Identification = identification;
            Parts = parts;
        }
        
        [JsonProperty(PropertyName = "identification")]
        public string Identification { get; set; }

        [JsonProperty(PropertyName = "parts")]
        public IList<BlendPart> Parts { get; set; }
    }
}
