namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Type and Value are plain strings; no set of allowed Type values is enforced here
    /// </summary>
    public class SignInName
    {
        /// <summary>
        /// Initializes a new instance of the SignInName class.
        /// </summary>
        public SignInName() { }

        /// <summary>
        /// Initializes a new instance of the SignInName class.
        /// </summary>
        public SignInName(string type = default(string), string value = default(string))
        {
            Type = type;
            Value = value;
        }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
}
