using System;
using Brirefen.Statistics.Domain.ServicesApi;

namespace Brirefen.Statistics.Domain.Factories
{
    using System.Net.Http;

    /// <summary>
    /// user services endpoint client
    /// </summary>
    public class ServicesApiClient : BRIREFENServicesAPI, IApiClient
    {
        /// <summary>
        /// initializes a new instance of <see cref="ServicesApiClient"/> with the specified base uri.
        /// </summary>
        /// <param name="baseUri"></param>
        public ServicesApiClient(Uri baseUri) : base(baseUri)
        {
        }

        /// <summary>
        /// explicit implementation hands IApiClient the generated base client's HttpClient, so the
        /// optimizer configures the same instance that sends requests
        /// </summary>
        HttpClient IApiClient.HttpClient => this.HttpClient;

        /// <summary>
        /// gets http clients handler
        /// </summary>
        public new HttpClientHandler HttpClientHandler => base.HttpClientHandler;
    }
}
