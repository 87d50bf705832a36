/*
 * Contract for a module to register its services into a Prism container registry.
 */
using Prism.Ioc;

namespace Brirefen.Statistics.Helpers
{
    public interface IUnityModule
    {
        void RegisterServices(IContainerRegistry container);
    }
}
