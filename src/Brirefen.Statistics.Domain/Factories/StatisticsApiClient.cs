using System;
using Brirefen.Statistics.Domain.StatisticsApi;

namespace Brirefen.Statistics.Domain.Factories
{
    using System.Net.Http;

    /// <summary>
    /// standard white label client
    /// </summary>
    public class StatisticsApiClient : BRIREFENStatisticsAPI, IApiClient
    {
        /// <summary>
        /// initializes new instance of <see cref="StatisticsApiClient"/> with specified base uri
        /// </summary>
        /// <param name="baseUri"></param>
        public StatisticsApiClient(Uri baseUri) : base(baseUri)
        {
        }

        /// <summary>
        /// explicit implementation exposes the generated base client's HttpClient, so the optimizer
        /// changes the instance that actually sends requests
        /// </summary>
        HttpClient IApiClient.HttpClient => HttpClient;

        /// <summary>
        /// gets http clients handler
        /// </summary>
        public new HttpClientHandler HttpClientHandler => base.HttpClientHandler;
    }
}
