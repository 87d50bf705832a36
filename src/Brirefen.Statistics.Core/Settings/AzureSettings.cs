/*
 * Copies the sign-in client ID, redirect URI, read scope and policy names from an
 * AppConfiguration, and builds one authority per policy from them. Every property stays null until
 * Initialize runs, and a later call overwrites all of them.
 */
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Settings
{
    /// <summary>
    /// The Azure AD B2C settings of the sign-in, taken from the app configuration.
    /// </summary>
    public class AzureSettings : IAzureSettings
    {
        public string ClientId { get; private set; }
        public string RedirectUri { get; private set; }

        public string[] Scopes { get; private set; }

        public string PolicySignUpSignIn { get; private set; }
        public string PolicySignIn { get; private set; }
        public string PolicyEditProfile { get; private set; }
        public string PolicyResetPassword { get; private set; }

        public string AuthoritySignUpSignIn { get; private set; }
        public string AuthoritySignIn { get; private set; }
        public string AuthorityEditProfile { get; private set; }
        public string AuthorityPasswordReset { get; private set; }

        public void Initialize(AppConfiguration configuration)
        {
            Guard.ArgumentNotNull(configuration, nameof(configuration));

            ClientId = configuration.ClientId?.ToString();
            RedirectUri = configuration.RedirectUri;
            // Scopes always holds exactly one entry, the read scope, even when that scope is null.
            Scopes = new[] { configuration.ScopeRead };

            PolicySignUpSignIn = configuration.PolicySignUpOrSignIn;
            PolicySignIn = configuration.PolicySignIn;
            PolicyEditProfile = configuration.PolicyProfileEditing;
            PolicyResetPassword = configuration.PolicyPasswordReset;

            // Only one "/" is added, after the tenant. With base "B/" and tenant "T", policy "P"
            // gives "B/T/P", so any separator between the base and the tenant has to come from the
            // base itself.
            var authorityBase = configuration.AuthorityBase + configuration.AzureAdB2CTenant + "/";
            // These read the policy properties set just above, so the policies must be assigned
            // before the authorities.
            AuthoritySignUpSignIn = authorityBase + PolicySignUpSignIn;
            AuthoritySignIn = authorityBase + PolicySignIn;
            AuthorityEditProfile = authorityBase + PolicyEditProfile;
            AuthorityPasswordReset = authorityBase + PolicyResetPassword;
        }
    }
}
