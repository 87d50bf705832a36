namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// either part may be null, as both constructor parameters default to null
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Initializes a new instance of the UserInfo class.
        /// </summary>
        public UserInfo() { }

        /// <summary>
        /// Initializes a new instance of the UserInfo class.
        /// </summary>
        public UserInfo(TokenInfo tokenInfo = default(TokenInfo), AdUser activeDirectoryUser = default(AdUser))
        {
            TokenInfo = tokenInfo;
            ActiveDirectoryUser = activeDirectoryUser;
        }

        [JsonProperty(PropertyName = "tokenInfo")]
        public TokenInfo TokenInfo { get; set; }

        [JsonProperty(PropertyName = "activeDirectoryUser")]
        public AdUser ActiveDirectoryUser { get; set; }
    }
}
