/*
 * Sends a user-name patch to the web service with the caller's access token. It first rejects a
 * null or empty token and logs the request.
 */
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Helpers;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Services
{
    public class UserPatchService : IUserPatchService
    {
        private readonly IServicesWebService servicesWebService;
        private readonly ILogger logger;

        public UserPatchService(
            IServicesWebService servicesWebService,
            ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(servicesWebService, nameof(servicesWebService));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            this.servicesWebService = servicesWebService;
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// Returns when the web service call completes. It does not look at any result of that
        /// call, and exceptions reach the caller.
        /// </summary>
        public async Task PatchUsernameAsync(string accessToken)
        {
            Guard.ArgumentNotNullOrEmpty(accessToken, nameof(accessToken));
            logger.Info("Patch user name.");
            await this.servicesWebService.PatchUserNameAsync(accessToken).ConfigureAwait(false);
        }
    }
}
