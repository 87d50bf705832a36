/*
 * Registers the logging, domain, data-access, chart, core and mobile modules with the container
 * for the Prism application. It then lets the concrete platform subclass add its own services.
 * Finally it resolves a few services to start them and to hand them to static markup extensions
 * and converters. That initialization runs inside RegisterTypes, so everything it resolves must
 * already be registered by then.
 */
using Prism;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Brirefen.Statistics.Chart;
using Brirefen.Statistics.Core;
using Brirefen.Statistics.Core.Contract.ExceptionHandling;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.DataAccess;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging;
using Brirefen.Statistics.Mobile.Converters;
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.Localization;
using Brirefen.Statistics.Mobile.Services;

namespace Brirefen.Statistics.Mobile
{
    public abstract class Bootstrapper : IPlatformInitializer
    {
        protected Bootstrapper()
        {
        }

        /// <summary>
        /// Runs after the shared modules, so in Unity a platform registration of the same type
        /// replaces the earlier default one.
        /// </summary>
        protected abstract void RegisterPlatformServices(IContainerRegistry containerRegistry);

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            Guard.ArgumentNotNull(containerRegistry, nameof(containerRegistry));

            new LoggingModule().RegisterServices(containerRegistry);
            new DomainModule().RegisterServices(containerRegistry);
            new DataAccessModule().RegisterServices(containerRegistry);
            new ChartModule().RegisterServices(containerRegistry);
            new CoreModule().RegisterServices(containerRegistry);

            var module = new MobileModule();
            module.RegisterServices(containerRegistry);

            RegisterPlatformServices(containerRegistry);


            // Must come after every registration, because it resolves from the container as it
            // stands at this point.
            InitializeServices(containerRegistry);

        }

        private void InitializeServices(IContainerRegistry containerRegistry)
        {
            //Init Statistics Core-Module
            var metrics = containerRegistry.GetContainer().Resolve<IMetrics>();
            metrics.Initialize();

            var exceptionHandler = containerRegistry.GetContainer().Resolve<IExceptionHandler>();
            exceptionHandler.RegisterForExceptions();

            //Init Localization
            DynamicTranslateExtension.Init(
                () => containerRegistry.GetContainer().Resolve<ILocalizer>(),
                () => containerRegistry.GetContainer().Resolve<ITranslationProvider>());

            //Init IconService-Dependency into Controls and Converters
            var iconService = containerRegistry.GetContainer().Resolve<IIconService>();
            // The extension and the converter both keep static access to this one resolved
            // icon-service instance.
            IconServiceImageExtension.Init(iconService);
            IconServiceImageConverter.Init(iconService);

            // This converter gets the translation provider resolved now, while the localization
            // extension above gets factories that resolve later.
            NullToTextConverter.Init(containerRegistry.GetContainer().Resolve<ITranslationProvider>());
        }
    }
}
