using Newtonsoft.Json;
using System;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Configuration keys for Authorize library in BRIREFEN New Reporting2
    /// </summary>
    public class AppConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the AppConfiguration class.
        /// </summary>
        public AppConfiguration() { }

        /// <summary>
        /// Initializes a new instance of the AppConfiguration class.
        /// </summary>
        /// <param name="defaultStatisticsEditionId">identify the default edition. Default is the latest edition.</param>
        /// <param name="azureAdB2CTenant">the Azure Ad B2C Tenant of BRIREFEN</param>
        /// <param name="authorityBase">the base URL of the authority of the hub</param>
        /// <param name="clientId">Guid of the client app - Ids for different platforms can be created</param>
        /// <param name="redirectUri">The redirect URI of the hub app - it is used in the final oauth2 request - a webservice handles this request</param>
        /// <param name="policySignUpOrSignIn">the sign up or sign in policy of the hub app</param>
        /// <param name="policySignUpOrSignInNoMandFields">the sign up or sign in policy of the hub app without mandatory fields (for silent aquire)</param>
        /// <param name="policyProfileEditing">the profile editing policy of the hub app</param>
        /// <param name="policyProfileEditingNoMandFields">the profile editing policy of the hub app without mandatory fields (for silent aquire)</param>
        /// <param name="policyPasswordReset">the password reset policy of the hub app</param>
        /// <param name="policySignIn">the sign in policy of the hub app</param>
        /// <param name="scopeRead">the end of the scope url for read scope</param>
        /// <param name="brirefenServicesUrl">url of usters statistic api</param>
        /// <param name="applicationInsightsInstrumentationKey">Guid to identify the Application Insights account where the telemetry data is uploaded</param>
        /// <param name="supportMailAddress">support contact</param>
        /// <param name="privacyPolicyUrl">url of privacy policy</param>
        public AppConfiguration(string defaultStatisticsEditionId = default(string), string azureAdB2CTenant = default(string), string authorityBase = default(string), System.Guid? clientId = default(System.Guid?), string redirectUri = default(string), string policySignUpOrSignIn = default(string), string policySignUpOrSignInNoMandFields = default(string), string policyProfileEditing = default(string), string policyProfileEditingNoMandFields = default(string), string policyPasswordReset = default(string), string policySignIn = default(string), string scopeRead = default(string), string brirefenServicesUrl = default(string), System.Guid? applicationInsightsInstrumentationKey = default(System.Guid?), string supportMailAddress = default(string), string privacyPolicyUrl = default(string))
        {
            // Every parameter is optional, so any value not passed stays null, including the two
            // Guid? fields. Most parameters are strings, so swapping two in a positional call
            // still compiles and fills the wrong property; named arguments avoid that. Json.NET
            // uses the public parameterless constructor when one exists, so this one serves code
            // that builds the object directly.
            DefaultStatisticsEditionId = defaultStatisticsEditionId;
            // The tenant, the authority base and the policy names are stored exactly as given.
            // Nothing here joins them into a URL or checks their format.
            AzureAdB2CTenant = azureAdB2CTenant;
            AuthorityBase = authorityBase;
            // ClientId is a nullable Guid. A missing or null "clientId" leaves it null rather than
            // holding a default Guid, so consumers must check HasValue before use.
            ClientId = clientId;
            RedirectUri = redirectUri;
            PolicySignUpOrSignIn = policySignUpOrSignIn;
            PolicySignUpOrSignInNoMandFields = policySignUpOrSignInNoMandFields;
            PolicyProfileEditing = policyProfileEditing;
            PolicyProfileEditingNoMandFields = policyProfileEditingNoMandFields;
            PolicyPasswordReset = policyPasswordReset;
            PolicySignIn = policySignIn;
            // ScopeRead holds only the end of a scope URL, as its doc states, so it is not a
            // complete scope on its own.
            ScopeRead = scopeRead;
            // BrirefenServicesUrl, RedirectUri and PrivacyPolicyUrl are plain strings, not Uri,
            // and are not parsed or validated when set.
            BrirefenServicesUrl = brirefenServicesUrl;
            // ApplicationInsightsInstrumentationKey is also nullable. Telemetry setup has to cope
            // with it being null when the key is absent.
            ApplicationInsightsInstrumentationKey = applicationInsightsInstrumentationKey;
            SupportMailAddress = supportMailAddress;
            PrivacyPolicyUrl = privacyPolicyUrl;
        }

        /// <summary>
        /// identify the default edition. Default is the latest edition.
        /// </summary>
        [JsonProperty(PropertyName = "defaultStatisticsEditionId")]
        public string DefaultStatisticsEditionId { get; set; }

        /// <summary>
        /// the Azure Ad B2C Tenant of BRIREFEN
        /// </summary>
        [JsonProperty(PropertyName = "azureAdB2CTenant")]
        public string AzureAdB2CTenant { get; set; }

        /// <summary>
        /// the base URL of the authority of the hub
        /// </summary>
        [JsonProperty(PropertyName = "authorityBase")]
        public string AuthorityBase { get; set; }

        /// <summary>
        /// Guid of the client app - Ids for different platforms can be created
        /// </summary>
        [JsonProperty(PropertyName = "clientId")]
        public System.Guid? ClientId { get; set; }

        /// <summary>
        /// The redirect URI of the hub app - it is used in the final oauth2
        /// request - a webservice handles this request
        /// </summary>
        [JsonProperty(PropertyName = "redirectUri")]
        public string RedirectUri { get; set; }

        /// <summary>
        /// the sign up or sign in policy of the hub app
        /// </summary>
        [JsonProperty(PropertyName = "policySignUpOrSignIn")]
        public string PolicySignUpOrSignIn { get; set; }

        /// <summary>
        /// the sign up or sign in policy of the hub app without mandatory fields
        /// (for silent aquire)
        /// </summary>
        [JsonProperty(PropertyName = "policySignUpOrSignInNoMandFields")]
        public string PolicySignUpOrSignInNoMandFields { get; set; }

        /// <summary>
        /// the profile editing policy of the hub app
        /// </summary>
        [JsonProperty(PropertyName = "policyProfileEditing")]
        public string PolicyProfileEditing { get; set; }

        /// <summary>
        /// the profile editing policy of the hub app without mandatory fields
        /// (for silent aquire)
        /// </summary>
        [JsonProperty(PropertyName = "policyProfileEditingNoMandFields")]
        public string PolicyProfileEditingNoMandFields { get; set; }

        /// <summary>
        /// the password reset policy of the hub app
        /// </summary>
        [JsonProperty(PropertyName = "policyPasswordReset")]
        public string PolicyPasswordReset { get; set; }

        /// <summary>
        /// the sign in policy of the hub app
        /// </summary>
        [JsonProperty(PropertyName = "policySignIn")]
        public string PolicySignIn { get; set; }

        /// <summary>
        /// the end of the scope url for read scope
        /// </summary>
        [JsonProperty(PropertyName = "scopeRead")]
        public string ScopeRead { get; set; }

        /// <summary>
        /// url of usters statistic api
        /// </summary>
        [JsonProperty(PropertyName = "brirefenServicesUrl")]
        public string BrirefenServicesUrl { get; set; }

        /// <summary>
        /// Guid to identify the Application Insights account where the telemetry
        /// data is uploaded
        /// </summary>
        [JsonProperty(PropertyName = "applicationInsightsInstrumentationKey")]
        public System.Guid? ApplicationInsightsInstrumentationKey { get; set; }

        /// <summary>
        /// support contact
        /// </summary>
        [JsonProperty(PropertyName = "supportMailAddress")]
        public string SupportMailAddress { get; set; }

        /// <summary>
        /// url of privacy policy
        /// </summary>
        [JsonProperty(PropertyName = "privacyPolicyUrl")]
        public string PrivacyPolicyUrl { get; set; }

    }
}
