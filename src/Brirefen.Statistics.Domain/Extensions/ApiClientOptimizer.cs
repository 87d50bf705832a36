namespace Brirefen.Statistics.Domain.Extensions
{
    using System;
    using System.Net;
    using Brirefen.Statistics.Domain.Factories;
    using Brirefen.Statistics.Helpers;

    /// <summary>
    /// http client optimizer
    /// </summary>
    public static class ApiClientOptimizer
    {
        /// <summary>
        /// ten minutes, so long-running statistics and service calls are not cut off by
        /// HttpClient's default of 100 seconds
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Registers the specified <paramref name="client"/>
        /// </summary>
        /// <param name="client">the client to be registered</param>
        public static void Optimize(this IApiClient client)
        {
            Guard.ArgumentNotNull(client, nameof(client));

            // must run before the first request; HttpClient and HttpClientHandler throw
            // InvalidOperationException if these settings change after a request has started
            client.HttpClient.Timeout = Timeout;

            // enable compression
            client.HttpClientHandler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        }
    }
}
