/*
 * Registers the two API client factories in the Prism container as singletons, so every resolve of
 * either interface returns one shared factory instance.
 */
using Prism.Ioc;
using Brirefen.Statistics.Domain.Factories;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Domain
{
    public class DomainModule : IUnityModule
    {
        public void RegisterServices(IContainerRegistry container)
        {
            container.RegisterSingleton<IStatisticsApiClientFactory, StatisticsApiClientFactory>();
            container.RegisterSingleton<IServicesApiClientFactory, ServicesApiClientFactory>();
        }
    }
}
