/*
 * Exposes the client id, redirect URI and scopes, plus policy and authority strings for
 * sign-up/sign-in, sign-in, profile edit and password reset. Initialize takes an AppConfiguration.
 */
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Settings
{
    public interface IAzureSettings
    {
        string ClientId { get; }
        string RedirectUri { get; }

        string[] Scopes { get; }

        string PolicySignUpSignIn { get; }
        string PolicySignIn { get; }
        string PolicyEditProfile { get; }
        string PolicyResetPassword { get; }

        string AuthoritySignUpSignIn { get; }
        string AuthoritySignIn { get; }
        string AuthorityEditProfile { get; }
        string AuthorityPasswordReset { get; }

        void Initialize(AppConfiguration configuration);
    }
}
