/*
 * Holds one chapter record as exchanged in JSON with the statistics API. It pairs an identifier
 * and an optional chapter number with a description, a material blend and a set of string
 * classifiers. Json.NET creates it through the parameterless constructor and fills each property
 * from the JSON key named in its attribute. Code that builds one by hand can pass any subset of
 * values to the second constructor. No property is validated or cross-checked, so any of them may
 * be null after either path.
 */
namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class Chapter
    {
        public Chapter()
        {
        }

        /// <summary>
        /// Every parameter is optional and is copied unchanged into the property of the same name.
        /// An omitted one leaves that property null, including ChapterNumber, which stays null
        /// rather than zero.
        /// </summary>
        public Chapter(string idChapter = default(string), int? chapterNumber = default(int?), string description = default(string), MaterialBlend blend = default(MaterialBlend), string materialStateType = default(string), string yarnApplication = default(string), string finishing = default(string), string materialStateForm = default(string), string fabricApplication = default(string), string dimensionDefinition = default(string), string autolevelInfo = default(string), string processSequenceType = default(string), string materialProcessApplication = default(string))
        {
            IdChapter = idChapter;
            ChapterNumber = chapterNumber;
            Description = description;
            Blend = blend;
            MaterialStateType = materialStateType;
            YarnApplication = yarnApplication;
            Finishing = finishing;
            MaterialStateForm = materialStateForm;
            FabricApplication = fabricApplication;
            DimensionDefinition = dimensionDefinition;
            AutolevelInfo = autolevelInfo;
            ProcessSequenceType = processSequenceType;
            MaterialProcessApplication = materialProcessApplication;
        }

        [JsonProperty(PropertyName = "idChapter")]
        public string IdChapter { get; set; }

        /// <summary>
        /// Nullable, so a missing or null "chapterNumber" key deserializes to null instead of 0.
        /// </summary>
        [JsonProperty(PropertyName = "chapterNumber")]
        public int? ChapterNumber { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "blend")]
        public MaterialBlend Blend { get; set; }

        [JsonProperty(PropertyName = "materialStateType")]
        public string MaterialStateType { get; set; }

        [JsonProperty(PropertyName = "yarnApplication")]
        public string YarnApplication { get; set; }

        [JsonProperty(PropertyName = "finishing")]
        public string Finishing { get; set; }

        [JsonProperty(PropertyName = "materialStateForm")]
        public string MaterialStateForm { get; set; }

        [JsonProperty(PropertyName = "fabricApplication")]
        public string FabricApplication { get; set; }

        [JsonProperty(PropertyName = "dimensionDefinition")]
        public string DimensionDefinition { get; set; }

        [JsonProperty(PropertyName = "autolevelInfo")]
        public string AutolevelInfo { get; set; }

        [JsonProperty(PropertyName = "processSequenceType")]
        public string ProcessSequenceType { get; set; }

        [JsonProperty(PropertyName = "materialProcessApplication")]
        public string MaterialProcessApplication { get; set; }
    }
}
