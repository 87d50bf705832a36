/*
 * Carries the client settings returned by GetClientConfiguration as eight plain strings, each
 * mapped to a fixed JSON key. Nothing here checks or combines the values. A key missing from the
 * response leaves its property null, and CustomInit runs last in both constructors.
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    public partial class ClientConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the ClientConfiguration class.
        /// </summary>
        public ClientConfiguration()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ClientConfiguration class.
        /// </summary>
        public ClientConfiguration(string azureAdB2CTenant = default(string), string authorityBase = default(string), string clientId = default(string), string policySignUpOrSignIn = default(string), string policyProfileEditing = default(string), string policyPasswordReset = default(string), string policySignIn = default(string), string scopeRead = default(string))
        {
            // Arguments come in the same order as the properties below and all default to null, so
            // positional callers must keep that order if a field is added.
            AzureAdB2CTenant = azureAdB2CTenant;
            AuthorityBase = authorityBase;
            ClientId = clientId;
            PolicySignUpOrSignIn = policySignUpOrSignIn;
            PolicyProfileEditing = policyProfileEditing;
            PolicyPasswordReset = policyPasswordReset;
            PolicySignIn = policySignIn;
            ScopeRead = scopeRead;
            // Running CustomInit after the assignments lets any defaults it sets replace the
            // arguments.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Only the PropertyName strings tie these properties to the service payload, so they must
        /// match the keys the server sends.
        /// </summary>
        [JsonProperty(PropertyName = "azureAdB2CTenant")]
        public string AzureAdB2CTenant { get; set; }

        [JsonProperty(PropertyName = "authorityBase")]
        public string AuthorityBase { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string ClientId { get; set; }

        [JsonProperty(PropertyName = "policySignUpOrSignIn")]
        public string PolicySignUpOrSignIn { get; set; }

        [JsonProperty(PropertyName = "policyProfileEditing")]
        public string PolicyProfileEditing { get; set; }

        [JsonProperty(PropertyName = "policyPasswordReset")]
        public string PolicyPasswordReset { get; set; }

        [JsonProperty(PropertyName = "policySignIn")]
        public string PolicySignIn { get; set; }

        [JsonProperty(PropertyName = "scopeRead")]
        public string ScopeRead { get; set; }

    }
}
