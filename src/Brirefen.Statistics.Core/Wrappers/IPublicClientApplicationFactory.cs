/*
 * Init takes the client id and redirect URI, and creating a public client application then needs
 * only an authority.
 */
using Microsoft.Identity.Client;

namespace Brirefen.Statistics.Core.Wrappers
{
    public interface IPublicClientApplicationFactory
    {
        void Init(string clientId, string redirectUri);

        IPublicClientApplication CreatePublicClientApplication(string authority);
    }
}
