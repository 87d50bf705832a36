/*
 * Builds MSAL public client applications for a B2C authority from the client ID and redirect URI
 * that Init stores. Their HTTP requests go through the injected factory. Init has to run first,
 * because CreatePublicClientApplication reads the stored fields.
 */
using Brirefen.Statistics.Helpers;
using Microsoft.Identity.Client;

namespace Brirefen.Statistics.Core.Wrappers
{
    /// <summary>
    /// Builds the MSAL client of a B2C authority; its HTTP is the platform's.
    /// </summary>
    public class PublicClientApplicationFactory : IPublicClientApplicationFactory
    {
        private readonly IMsalHttpClientFactory msalHttpClientFactory;
        private string clientId;
        private string redirectUri;

        public PublicClientApplicationFactory(IMsalHttpClientFactory msalHttpClientFactory)
        {
            Guard.ArgumentNotNull(msalHttpClientFactory, nameof(msalHttpClientFactory));
            this.msalHttpClientFactory = msalHttpClientFactory;
        }

        /// <summary>
        /// Calling Init again replaces both values for applications built afterwards, while
        /// applications already built keep their old values.
        /// </summary>
        public void Init(string clientId, string redirectUri)
        {
            Guard.ArgumentNotNullOrEmpty(clientId, nameof(clientId));
            Guard.ArgumentNotNullOrEmpty(redirectUri, nameof(redirectUri));

            this.clientId = clientId;
            this.redirectUri = redirectUri;
        }

        /// <summary>
        /// Each call builds a new application, and nothing is cached.
        /// </summary>
        public IPublicClientApplication CreatePublicClientApplication(string authority)
        {
            return PublicClientApplicationBuilder.Create(clientId)
                .WithB2CAuthority(authority)
                .WithRedirectUri(redirectUri)
                .WithHttpClientFactory(msalHttpClientFactory)
                .Build();
        }
    }
}
