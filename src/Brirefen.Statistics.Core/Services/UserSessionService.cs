/*
 * Keeps the user's identity in two places: MSAL's account cache, which supplies tokens, and the
 * user session repository, which keeps the object id and name. Interactive sign-in builds a
 * session from the token's claims and stores it, sets up that user's filter profile, and raises
 * UserLoggedInEvent. Sign-out removes every MSAL account, clears the stored session and raises
 * UserLoggedOutEvent. IsSignedInAsync asks only the repository, while
 * IsSignedInWithValidTokenAsync also needs a silent token. Profile editing uses a separate,
 * uncached MSAL instance for the edit-profile authority and then patches the user name with the
 * new access token.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Settings;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// The sign-in through Azure AD B2C (MSAL, with the platform's web UI). The session of the signed-in user is
    /// stored, so the app can be used offline; the tokens come from MSAL.
    /// </summary>
    public class UserSessionService : IUserSessionService
    {
        private readonly IAzureSettings azureSettings;
        private readonly IPublicClientApplicationFactory publicClientApplicationFactory;
        private readonly ICustomWebUi customWebUi;
        private readonly IUserSessionRepository userSessionRepository;
        private readonly IFilterRepository filterRepository;
        private readonly IUserPatchService userPatchService;
        private readonly ILogger logger;
        /// <summary>
        /// Cached instance for the sign-up/sign-in authority; it keeps the client id and redirect
        /// URI that were current when it was created.
        /// </summary>
        private IPublicClientApplication application;

        public UserSessionService(
            IAzureSettings azureSettings,
            IPublicClientApplicationFactory publicClientApplicationFactory,
            ICustomWebUi customWebUi,
            IUserSessionRepository userSessionRepository,
            IFilterRepository filterRepository,
            IUserPatchService userPatchService,
            ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(azureSettings, nameof(azureSettings));
            Guard.ArgumentNotNull(publicClientApplicationFactory, nameof(publicClientApplicationFactory));
            Guard.ArgumentNotNull(customWebUi, nameof(customWebUi));
            Guard.ArgumentNotNull(userSessionRepository, nameof(userSessionRepository));
            Guard.ArgumentNotNull(filterRepository, nameof(filterRepository));
            Guard.ArgumentNotNull(userPatchService, nameof(userPatchService));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.azureSettings = azureSettings;
            this.publicClientApplicationFactory = publicClientApplicationFactory;
            this.customWebUi = customWebUi;
            this.userSessionRepository = userSessionRepository;
            this.filterRepository = filterRepository;
            this.userPatchService = userPatchService;
            // The logger is created for the runtime type of this service.
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        public event EventHandler<UserLoggedInEventArgs> UserLoggedInEvent;

        public event EventHandler<UserLoggedOutEventArgs> UserLoggedOutEvent;

        /// <summary>
        /// Created on first use and then reused. Later changes to the Azure settings don't reach an
        /// instance that already exists.
        /// </summary>
        private IPublicClientApplication Application => application ?? (application = CreateApplication(azureSettings.AuthoritySignUpSignIn));

        public async Task<string> GetUserIdAsync()
        {
            // Gives null when no session is stored.
            return (await userSessionRepository.GetUserSessionAsync().ConfigureAwait(false))?.ObjectId;
        }

        public async Task<string> GetUserNameAsync()
        {
            return (await userSessionRepository.GetUserSessionAsync().ConfigureAwait(false))?.GivenName;
        }

        /// <summary>
        /// Gives null in three cases: no client id yet, no cached account, or MSAL cannot get a
        /// token silently.
        /// </summary>
        public async Task<string> GetAccessTokenSilentAsync()
        {
            // Before the app configuration is read, MSAL can't be asked.
            if (azureSettings.ClientId == null)
            {
                return null;
            }

            // Only the first cached account is used.
            var account = (await Application.GetAccountsAsync().ConfigureAwait(false)).FirstOrDefault();
            if (account == null)
            {
                return null;
            }

            try
            {
                // MSAL returns a cached token or refreshes it without any UI.
                // MsalUiRequiredException derives from MsalException, so a case that needs the
                // user also ends up in the catch below.
                var result = await Application.AcquireTokenSilent(azureSettings.Scopes, account).ExecuteAsync().ConfigureAwait(false);
                return result.AccessToken;
            }
            catch (MsalException e)
            {
                // Only the error code is logged.
                logger.Warning($"No access token without the user: {e.ErrorCode}");
                return null;
            }
        }

        public Task<bool> IsSignedInAsync()
        {
            // No MSAL call is made, so this stays true after the token has expired.
            return userSessionRepository.UserSessionExistsAsync();
        }

        public async Task<bool> IsSignedInWithValidTokenAsync()
        {
            // Because of the &&, a token is requested only when a session is stored.
            return await IsSignedInAsync().ConfigureAwait(false)
                   && await GetAccessTokenSilentAsync().ConfigureAwait(false) != null;
        }

        public async Task<bool> SignUpOrInAsync()
        {
            // The access token is not needed here; MSAL keeps it in its own cache.
            var (userSession, _) = await AcquireUserSessionAsync(Application).ConfigureAwait(false);
            if (userSession == null)
            {
                // A failed or cancelled sign-in changes nothing and raises no event.
                return false;
            }

            // The session is stored before the filter profile is set up for its object id, and the
            // event is raised only after both.
            await userSessionRepository.UpdateUserSessionAsync(userSession).ConfigureAwait(false);
            await filterRepository.InitializeCurrentFilterProfileAsync(userSession.ObjectId).ConfigureAwait(false);

            logger.Info($"User '{userSession.ObjectId}' signed in.");
            UserLoggedInEvent?.Invoke(this, new UserLoggedInEventArgs { UserId = userSession.ObjectId, UserName = userSession.GivenName });
            return true;
        }

        public async Task SignOutAsync()
        {
            // Every cached account is removed, not just the first. If MSAL throws here, the stored
            // session stays and no event is raised.
            foreach (var account in await Application.GetAccountsAsync().ConfigureAwait(false))
            {
                await Application.RemoveAsync(account).ConfigureAwait(false);
            }

            await userSessionRepository.ClearUserSessionAsync().ConfigureAwait(false);
            logger.Info("User signed out.");
            UserLoggedOutEvent?.Invoke(this, new UserLoggedOutEventArgs());
        }

        public async Task EditProfileAsync()
        {
            // This uses a new instance with the edit-profile authority instead of the cached one.
            // On failure nothing is stored and no patch is sent.
            var (userSession, accessToken) = await AcquireUserSessionAsync(CreateApplication(azureSettings.AuthorityEditProfile)).ConfigureAwait(false);
            if (userSession != null)
            {
                await userSessionRepository.UpdateUserSessionAsync(userSession).ConfigureAwait(false);
                // The fresh access token authorizes the user-name patch.
                await userPatchService.PatchUsernameAsync(accessToken).ConfigureAwait(false);
            }
        }

        private IPublicClientApplication CreateApplication(string authority)
        {
            // The factory is initialized again before each creation, so each instance gets the
            // current client id and redirect URI.
            publicClientApplicationFactory.Init(azureSettings.ClientId, azureSettings.RedirectUri);
            return publicClientApplicationFactory.CreatePublicClientApplication(authority);
        }

        // The user signs in through the web UI; the session holds the user's object id and name from the id token, given with
        // the access token.
        private async Task<(UserSession Session, string AccessToken)> AcquireUserSessionAsync(IPublicClientApplication publicClientApplication)
        {
            try
            {
                var result = await publicClientApplication.AcquireTokenInteractive(azureSettings.Scopes)
                    .WithCustomWebUi(customWebUi)
                    .ExecuteAsync()
                    .ConfigureAwait(false);

                // A missing "oid" or "name" claim leaves that field null instead of throwing.
                return (new UserSession
                {
                    ObjectId = result.ClaimsPrincipal.FindFirst("oid")?.Value,
                    GivenName = result.ClaimsPrincipal.FindFirst("name")?.Value
                }, result.AccessToken);
            }
            catch (MsalException e)
            {
                logger.Warning($"Sign-in failed: {e.ErrorCode} {e.Message}");
                // Callers check only the session for null to detect this case.
                return (null, null);
            }
        }
    }
}
