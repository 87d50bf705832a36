using System;

using Brirefen.Statistics.Domain.ServicesApi;

namespace Brirefen.Statistics.Domain.Factories
{
    /// <summary>
    /// Defines the mechanism to create following API client:
    /// - Services API.
    /// </summary>
    public interface IServicesApiClientFactory
    {
        /// <summary>
        /// Method to create the Services API client based on the given base URI.
        /// </summary>
        /// <param name="baseUri">The base URI to be used.</param>
        /// <returns>The Services API client based on the factory's configuration.</returns>
        IUSTERServicesAPI CreateClient(Uri baseUri);
    }
}
