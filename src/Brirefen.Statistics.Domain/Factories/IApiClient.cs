using System.Net.Http;

namespace Brirefen.Statistics.Domain.Factories
{
    /// <summary>
    /// Interface of the api clients needed in the application.
    /// </summary>
    public interface IApiClient
    {
        /// <summary>
        /// Property about the HTTP client to be used in this api.
        /// </summary>
        HttpClient HttpClient { get; }

        /// <summary>
        /// Property about the HTTP client handler of the .Net core client to be used in this api.
        /// </summary>
        HttpClientHandler HttpClientHandler { get; }
    }
}
