/*
 * Registers FileLogger with the Prism container as a singleton under its own type and under
 * ILoggerFactory and ILogFileReader, after Guard rejects a null registry.
 */
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Prism.Ioc;

namespace Brirefen.Statistics.Logging
{
    public class LoggingModule : IUnityModule
    {
        public void RegisterServices(IContainerRegistry container)
        {
            Guard.ArgumentNotNull(container, nameof(container));
            container.RegisterSingleton<FileLogger>();
            container.RegisterSingleton<ILoggerFactory, FileLogger>();
            container.RegisterSingleton<ILogFileReader, FileLogger>();
        }
    }
}
