/*
 * Exposes the services API's display-name patch as an extension method that waits for the HTTP
 * operation to finish and then disposes the response it returns.
 */
using System.Threading;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.ServicesApi;
using Brirefen.Statistics.Domain.StatisticsApi;

namespace Brirefen.Statistics.Domain.Extensions
{
    public static class BrirefenServicesApiExtensions
    {
        public static async Task<object> PatchUserNameAsync(this IUSTERServicesAPI operations, string newDisplayName = default(string), System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.PatchDisplayNameWithHttpMessagesAsync(newDisplayName, customHeaders, cancellationToken).ConfigureAwait(false)).Dispose();
            // The response is disposed before this point and the result is always null, so callers
            // learn only that the awaited call completed.
            return null;
        }
    }
}
