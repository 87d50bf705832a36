/*
 * Carries a text segment as JSON data: a buffer, an offset and length into it, the resulting value
 * and a presence flag. Every property is read-only outside the constructor and deserialization.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    public class StringSegment
    {
        /// <summary>
        /// Initializes a new instance of the StringSegment class.
        /// </summary>
        public StringSegment() { }

        /// <summary>
        /// Initializes a new instance of the StringSegment class.
        /// </summary>
        public StringSegment(string buffer = default(string), int? offset = default(int?), int? length = default(int?), string value = default(string), bool? hasValue = default(bool?))
        {
            Buffer = buffer;
            Offset = offset;
            Length = length;
            Value = value;
            HasValue = hasValue;
        }

        /// <summary>
        /// Offset and Length are nullable, so nothing here ties Value to Buffer; the two are stored
        /// exactly as received.
        /// </summary>
        [JsonProperty(PropertyName = "buffer")]
        public string Buffer { get; private set; }

        [JsonProperty(PropertyName = "offset")]
        public int? Offset { get; private set; }

        [JsonProperty(PropertyName = "length")]
        public int? Length { get; private set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; private set; }

        [JsonProperty(PropertyName = "hasValue")]
        public bool? HasValue { get; private set; }
    }
}
