using System;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.StatisticsApi;

namespace Brirefen.Statistics.Domain.Factories
{
    /// <summary>
    /// creates job service api clients
    /// </summary>
    public class StatisticsApiClientFactory : IStatisticsApiClientFactory
    {
        /// <summary>
        /// creates client for specified base uri
        /// </summary>
        /// <param name="baseUri"></param>
        /// <returns></returns>
        public IUSTERStatisticsAPI CreateClient(Uri baseUri)
        {
            var client = new StatisticsApiClient(baseUri);
            // optimized before returning, so callers never receive a client that has already sent
            // a request with default settings
            client.Optimize();

            return client;
        }
    }
}
