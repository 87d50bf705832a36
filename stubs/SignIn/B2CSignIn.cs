// Stand-in for the Azure AD B2C sign-in service, which can't be had: MSAL's platform parts, its web UI (ICustomWebUi)
// and its HTTP (IMsalHttpClientFactory), answering MSAL's authorize and token requests for one local test user
// with no network. The app's own UserSessionService and PublicClientApplicationFactory use real MSAL on top of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;

namespace Brirefen.Statistics.Stubs.SignIn
{
    public class B2CSignIn : HttpMessageHandler, ICustomWebUi, IMsalHttpClientFactory
    {
        public const string UserObjectId = "4f1d2c1e-6a8b-4a55-9d3e-2f8c3b7a9e10";
        public const string UserName = "Test User";
        private const string TenantId = "7d3c4b2a-1e0f-4a9b-8c7d-6e5f4a3b2c1d";
        private const string ProfileEditingPolicy = "B2C_1_ProfileEditing";
        private string name = UserName;

        public B2CSignIn()
        {
            HttpClient = new HttpClient(this);
        }

        private HttpClient HttpClient { get; }

        /// <summary>The display name the user types on the profile-edit policy's page.</summary>
        public string NewDisplayName { get; set; }

        public HttpClient GetHttpClient() => HttpClient;

        // The user signs in at once: the redirect carries an authorization code and the request's state. On the
        // profile-edit page the user enters a new display name; without one, the mandatory field ends the flow in an error.
        public Task<Uri> AcquireAuthorizationCodeAsync(Uri authorizationUri, Uri redirectUri, CancellationToken cancellationToken)
        {
            var query = ParseQuery(authorizationUri.Query);
            var policy = authorizationUri.AbsolutePath.Split('/').FirstOrDefault(s => s.StartsWith("b2c_", StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
            if (string.Equals(policy, ProfileEditingPolicy, StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(NewDisplayName))
                {
                    return Task.FromResult(new Uri($"{redirectUri}?error=access_denied&error_description={Uri.EscapeDataString("Display Name: This information is required.")}&state={Uri.EscapeDataString(query["state"])}"));
                }

                name = NewDisplayName;
            }

            // The code is only the policy name in base64url, and SendAsync decodes it into the tfp
            // claim; B2C issues opaque codes and checks them, and this stub reads no code verifier
            // or client secret.
            var code = Base64Url(policy);
            return Task.FromResult(new Uri($"{redirectUri}?code={code}&state={Uri.EscapeDataString(query["state"])}"));
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Only token requests get an answer here; B2C also serves its metadata and signing
            // keys, and those requests get 404 from this stub.
            if (request.Method != HttpMethod.Post || !request.RequestUri.AbsolutePath.EndsWith("/oauth2/v2.0/token", StringComparison.OrdinalIgnoreCase))
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request };
            }

            var form = ParseQuery(await request.Content.ReadAsStringAsync().ConfigureAwait(false));
            // A refresh grant carries no code, so the policy comes from the path's b2c_ segment,
            // and the refresh token is never read.
            var policy = form.TryGetValue("code", out var code)
                ? Encoding.UTF8.GetString(FromBase64Url(code))
                : request.RequestUri.AbsolutePath.Split('/').FirstOrDefault(s => s.StartsWith("b2c_", StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var idToken = Jwt($"{{\"ver\":\"1.0\",\"iss\":\"https://{request.RequestUri.Host}/{TenantId}/v2.0/\",\"sub\":\"{UserObjectId}\"," +
                              $"\"aud\":\"{form["client_id"]}\",\"exp\":{now + 3600},\"iat\":{now},\"nbf\":{now},\"oid\":\"{UserObjectId}\"," +
                              $"\"tid\":\"{TenantId}\",\"name\":\"{name}\",\"tfp\":\"{policy}\"}}");
            var accessToken = Jwt($"{{\"sub\":\"{UserObjectId}\",\"oid\":\"{UserObjectId}\",\"scp\":\"{form["scope"]}\",\"name\":\"{name}\",\"exp\":{now + 3600}}}");
            var clientInfo = Base64Url($"{{\"uid\":\"{UserObjectId}-{policy.ToLowerInvariant()}\",\"utid\":\"{TenantId}\"}}");
            var scope = string.Join(" ", form["scope"].Split(' ').Where(s => s != "openid" && s != "profile" && s != "offline_access"));
            var body = $"{{\"token_type\":\"Bearer\",\"scope\":\"{scope}\",\"expires_in\":3600,\"ext_expires_in\":3600," +
                       $"\"access_token\":\"{accessToken}\",\"id_token\":\"{idToken}\",\"refresh_token\":\"{Base64Url(policy)}\",\"client_info\":\"{clientInfo}\"}}";
            return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request, Content = new StringContent(body, Encoding.UTF8, "application/json") };
        }

        /// <summary>
        /// The token's algorithm is "none" and its signature part is empty, whereas B2C signs its
        /// tokens.
        /// </summary>
        private static string Jwt(string payload) => Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(payload) + ".";

        private static string Base64Url(string text) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private static byte[] FromBase64Url(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        private static Dictionary<string, string> ParseQuery(string query) =>
            query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : string.Empty);
    }
}
