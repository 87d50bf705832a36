using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    public partial class EntityTagHeaderValue
    {
        /// <summary>
        /// Initializes a new instance of the EntityTagHeaderValue class.
        /// </summary>
        public EntityTagHeaderValue()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the EntityTagHeaderValue class.
        /// </summary>
        public EntityTagHeaderValue(StringSegment tag = default(StringSegment), bool? isWeak = default(bool?))
        {
            Tag = tag;
            IsWeak = isWeak;
            // Runs last, after both private setters have been used.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// The setter is private. [JsonProperty] is what lets Json.NET still assign it when
        /// deserializing.
        /// </summary>
        [JsonProperty(PropertyName = "tag")]
        public StringSegment Tag { get; private set; }

        [JsonProperty(PropertyName = "isWeak")]
        public bool? IsWeak { get; private set; }

    }
}
