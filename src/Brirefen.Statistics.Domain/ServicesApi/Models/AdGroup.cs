using System;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    public partial class AdGroup
    {
        /// <summary>
        /// Initializes a new instance of the AdGroup class.
        /// </summary>
        public AdGroup()
        {
          // Json.NET uses this parameterless constructor, so CustomInit runs before any JSON value
          // is set, and JSON fields overwrite defaults it sets.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AdGroup class.
        /// </summary>
        public AdGroup(Guid? objectId = default(Guid?), string description = default(string), string displayName = default(string))
        {
            ObjectId = objectId;
            Description = description;
            DisplayName = displayName;
            // Called last so that any CustomInit body sees the constructor's values and can
            // override them.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// The wire name is fixed here. Renaming the C# property keeps the JSON format; changing
        /// PropertyName breaks it.
        /// </summary>
        [JsonProperty(PropertyName = "objectId")]
        public Guid? ObjectId { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }

    }
}
