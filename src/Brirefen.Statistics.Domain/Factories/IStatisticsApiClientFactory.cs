using System;

using Brirefen.Statistics.Domain.StatisticsApi;

namespace Brirefen.Statistics.Domain.Factories
{
    /// <summary>
    /// Defines the mechanism to create following API client:
    /// - Statistics API.
    /// </summary>
    public interface IStatisticsApiClientFactory
    {
        /// <summary>
        /// Method to create the Statistics API client based on the given base URI.
        /// </summary>
        /// <param name="baseUri">The base URI to be used.</param>
        /// <returns>The Statistics API client based on the factory's configuration.</returns>
        IUSTERStatisticsAPI CreateClient(Uri baseUri);
    }
}
