using System;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.ServicesApi;

namespace Brirefen.Statistics.Domain.Factories
{
    /// <summary>
    /// creates job service api clients
    /// </summary>
    public class ServicesApiClientFactory : IServicesApiClientFactory
    {
        /// <summary>
        /// creates client for specified base uri
        /// </summary>
        /// <param name="baseUri"></param>
        /// <returns></returns>
        public IUSTERServicesAPI CreateClient(Uri baseUri)
        {
            var client = new ServicesApiClient(baseUri);
            // optimized before the client is returned, so the timeout and decompression are in
            // place before any request can be sent
            client.Optimize();

            return client;
        }
    }
}
