/*
 * Wires the core layer into a Unity container through Prism's registry. Every service is
 * registered as a singleton, mostly one interface to one implementation, while a few
 * implementations are also registered under more than one interface or as their concrete type. The
 * chart-table providers and the AutoMapper profiles are registered under names, so several can
 * share one interface; the mapper setup then pulls all named profiles back out with ResolveAll.
 * The mapper configuration is built during registration, not lazily, so the profiles must already
 * be registered by the time it runs.
 */
using AutoMapper;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Brirefen.Statistics.Logging.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Core.Contract.ExceptionHandling;
using Brirefen.Statistics.Core.ExceptionHandling.ExceptionHandlingStrategies;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Reports;
using Brirefen.Statistics.Core.Mapping;

namespace Brirefen.Statistics.Core
{
    /// <summary>
    /// Registration happens only in RegisterServices; the class holds no state of its own.
    /// </summary>
    public class CoreModule : IUnityModule
    {
        /// <summary>
        /// Most registrations here only record type mappings, so their order does not matter: Unity
        /// builds each singleton and its constructor dependencies on first resolve. The mapping
        /// step at the end is the exception and must stay last.
        /// </summary>
        public void RegisterServices(IContainerRegistry container)
        {
            Guard.ArgumentNotNull(container, nameof(container));
            // These registrations are unnamed, so a second unnamed registration of the same
            // interface elsewhere would replace the mapping rather than add to it.
            container.RegisterSingleton<IApplicationSettings, Settings.ApplicationSettings>();
            container.RegisterSingleton<Settings.IAzureSettings, Settings.AzureSettings>();
            container.RegisterSingleton<IStatisticsWebService, StatisticsWebService>();
            container.RegisterSingleton<IServicesWebService, ServicesWebService>();
            container.RegisterSingleton<ILastUpdateService, LastUpdateService>();
            container.RegisterSingleton<Caching.ITranslationCache, Caching.TranslationCache>();
            container.RegisterSingleton<IUserSessionService, UserSessionService>();
            container.RegisterSingleton<IDeveloperService, DeveloperService>();
            container.RegisterSingleton<IDataAccessExceptionLogger, Utils.DataAccessExceptionLogger>();
            container.RegisterSingleton<IInitializer, Configuration.Initializer>();
            container.RegisterSingleton<IExceptionHandler, ExceptionHandling.ExceptionHandler>();

            // AppConfigurationService can be resolved through its concrete type and through both
            // the read and update interfaces below, so consumers can depend on either role.
            container.RegisterSingleton<AppConfigurationService>();
            container.RegisterSingleton<IAppConfigurationService, AppConfigurationService>();
            container.RegisterSingleton<IAppConfigurationUpdateService, AppConfigurationService>();
            container.RegisterSingleton<IUserPatchService, UserPatchService>();
            container.RegisterSingleton<IChartProvider, Providers.ChartProvider>();
            container.RegisterSingleton<IChartTranslationProvider, Providers.TranslationProvider>();
            container.RegisterSingleton<IDataSyncMetadataService, DataSyncMetadataService>();
            container.RegisterSingleton<IDateTime, DateTimeWrapper>();
            container.RegisterSingleton<IFileSystemAccess, FileSystemAccess>();
            container.RegisterSingleton<IDisplayResolutionProvider, Providers.DisplayResolutionProvider>();
            // Only one exception-handling strategy is registered, unnamed, so a plain resolve of
            // IExceptionHandlingStrategy yields the tracing strategy.
            container.RegisterSingleton<IExceptionHandlingStrategy, TracingExceptionHandlingStrategy>();
            container.RegisterSingleton<IFilterProfileService, FilterProfileService>();
            container.RegisterSingleton<IFilterService, FilterService>();
            container.RegisterSingleton<Providers.IFilterTranslationProvider, Providers.FilterTranslationProvider>();
            container.RegisterSingleton<IFilterValueProvider, Providers.FilterValueProvider>();
            container.RegisterSingleton<IIconProvider, Providers.IconProvider>();
            container.RegisterSingleton<IIconSyncService, IconSyncService>();
            container.RegisterSingleton<IDocumentSyncService, Services.Documents.DocumentSyncService>();
            container.RegisterSingleton<IDocumentService, Services.Documents.DocumentService>();
            // DocumentService is also exposed through the writer interface, so readers and writers
            // of documents reach the same implementation type through different contracts.
            container.RegisterSingleton<Services.Documents.IDocumentWriterService, Services.Documents.DocumentService>();
            container.RegisterSingleton<ILicenseAgreementService, Services.Documents.LicenseAgreementService>();
            container.RegisterSingleton<ILanguageProvider, Providers.LanguageProvider>();
            container.RegisterSingleton<IMobileCore, MobileCore>();
            container.RegisterSingleton<IPublicClientApplicationFactory, PublicClientApplicationFactory>();
            container.RegisterSingleton<IReportService, ReportService>();
            container.RegisterSingleton<IStatisticsApiEntityCleaner, Utils.StatisticsApiEntityCleaner>();
            container.RegisterSingleton<IStatisticAndChartSeparator, StatisticAndChartSeparator>();
            container.RegisterSingleton<IStatisticsDataSyncService, StatisticsDataSyncService>();
            container.RegisterSingleton<IAppConfigurationSyncService, AppConfigurationSyncService>();
            container.RegisterSingleton<IStatisticsVersionProvider, Providers.StatisticsVersionProvider>();
            // TranslationProvider backs both ITranslationProvider here and
            // IChartTranslationProvider above.
            container.RegisterSingleton<ITranslationProvider, Providers.TranslationProvider>();
            container.RegisterSingleton<ITranslationSyncService, TranslationSyncService>();
            container.RegisterSingleton<IUserSettingsService, UserSettingsService>();
            container.RegisterSingleton<IWebServiceErrorHandler, WebServiceErrorHandler>();
            container.RegisterSingleton<IPdfReport, PdfReport>();
            container.RegisterSingleton<IPdfReportStyle, PdfReportStyle>();
            container.RegisterSingleton<IPdfReportFontProvider, PdfReportFontProvider>();
            // The three table providers share one interface, so each gets its full type name as
            // the registration name; without distinct names the later ones would overwrite the
            // earlier ones. A named provider can be resolved by that name, and all of them are
            // returned by ResolveAll.
            container.RegisterSingleton<Providers.IChartTableProvider, Providers.CandlestickChartTableProvider>(typeof(Providers.CandlestickChartTableProvider).FullName);
            container.RegisterSingleton<Providers.IChartTableProvider, Providers.MultilineChartTableProvider>(typeof(Providers.MultilineChartTableProvider).FullName);
            container.RegisterSingleton<Providers.IChartTableProvider, Providers.MultiPolylineChartTableProvider>(typeof(Providers.MultiPolylineChartTableProvider).FullName);
            container.RegisterSingleton<Providers.IChartTableUnitProvider, Providers.ChartTableUnitProvider>();
            container.RegisterSingleton<IChartUnitProvider, Providers.ChartUnitProvider>();
            container.RegisterSingleton<Providers.IChartTableUnitFormatProvider, Providers.ChartTableUnitFormatProvider>();
            container.RegisterSingleton<IChartUnitFormatProvider, Providers.ChartUnitFormatProvider>();
            container.RegisterSingleton<IUnitProvider, Providers.UnitProvider>();
            container.RegisterSingleton<IInteractiveTableService, InteractiveTableService>();
            container.RegisterSingleton<IOrderingService, OrderingService>();
            container.RegisterSingleton<ICharacteristicValidationService, CharacteristicValidationService>();
            container.RegisterSingleton<IOrderProvider, Providers.OrderProvider>();
            container.RegisterSingleton<Providers.IDimensionDefinitionProvider, Providers.DimensionDefinitionProvider>();
            container.RegisterSingleton<IFilterSelectionProvider, Providers.FilterSelectionProvider>();
            // FilterSelectionProvider serves both the general and the statistic-specific selection
            // interfaces.
            container.RegisterSingleton<Providers.IStatisticFilterSelectionProvider, Providers.FilterSelectionProvider>();
            container.RegisterSingleton<ICharacteristicProvider, Providers.CharacteristicProvider>();
            container.RegisterSingleton<Providers.IStatisticWithChartProvider, Providers.StatisticWithChartProvider>();
            container.RegisterSingleton<IRepositoryConsistencyValidator, RepositoryConsistencyValidator>();
            container.RegisterSingleton<IStatisticsZipFileHandler, StatisticsZipFileHandler>();
            container.RegisterSingleton<IIconZipFileHandler, IconZipFileHandler>();
            container.RegisterSingleton<ISeederService, SeederService>();
            

            // Runs after all services are registered; the mapper configuration it builds resolves
            // services from the same container.
            RegisterMappingProfilesAndConfiguration(container);
        }

        /// <summary>
        /// Registers each AutoMapper profile under a name, then builds one MapperConfiguration and
        /// one mapper from them and registers both as instances.
        /// </summary>
        private static void RegisterMappingProfilesAndConfiguration(IContainerRegistry container)
        {
            // Profiles must be registered with names: Unity's ResolveAll returns named
            // registrations only, so an unnamed Profile registration would be silently left out of
            // the configuration below.
            container.RegisterSingleton<Profile, BoolMappingProfile>(typeof(BoolMappingProfile).FullName);
            container.RegisterSingleton<Profile, DoubleMappingProfile>(typeof(DoubleMappingProfile).FullName);
            container.RegisterSingleton<Profile, AuxiliaryAxisMappingProfile>(typeof(AuxiliaryAxisMappingProfile).FullName);
            container.RegisterSingleton<Profile, AxisTickMappingProfile>(typeof(AxisTickMappingProfile).FullName);
            container.RegisterSingleton<Profile, CandlestickChartMappingProfile>(typeof(CandlestickChartMappingProfile).FullName);
            container.RegisterSingleton<Profile, CandlestickMappingProfile>(typeof(CandlestickMappingProfile).FullName);
            container.RegisterSingleton<Profile, ContinuousAxisMappingProfile>(typeof(ContinuousAxisMappingProfile).FullName);
            container.RegisterSingleton<Profile, GridLineMappingProfile>(typeof(GridLineMappingProfile).FullName);
            container.RegisterSingleton<Profile, DiscreteGridlineMappingProfile>(typeof(DiscreteGridlineMappingProfile).FullName);
            container.RegisterSingleton<Profile, DiscreteValuesAxisMappingProfile>(typeof(DiscreteValuesAxisMappingProfile).FullName);
            container.RegisterSingleton<Profile, InterpolationRowMappingProfile>(typeof(InterpolationRowMappingProfile).FullName);
            container.RegisterSingleton<Profile, LineMappingProfile>(typeof(LineMappingProfile).FullName);
            container.RegisterSingleton<Profile, MultilineChartMappingProfile>(typeof(MultilineChartMappingProfile).FullName);
            container.RegisterSingleton<Profile, PercentileValueMappingProfile>(typeof(PercentileValueMappingProfile).FullName);
            container.RegisterSingleton<Profile, StatisticMappingProfile>(typeof(StatisticMappingProfile).FullName);
            container.RegisterSingleton<Profile, StatisticHeaderMappingProfile>(typeof(StatisticHeaderMappingProfile).FullName);
            container.RegisterSingleton<Profile, StatisticsDescriptionMappingProfile>(typeof(StatisticsDescriptionMappingProfile).FullName);
            container.RegisterSingleton<Profile, MultiPolylineChartMappingProfile>(typeof(MultiPolylineChartMappingProfile).FullName);
            container.RegisterSingleton<Profile, PolylineMappingProfile>(typeof(PolylineMappingProfile).FullName);
            container.RegisterSingleton<Profile, NodeMappingProfile>(typeof(NodeMappingProfile).FullName);
            // The lambda runs inside the MapperConfiguration constructor, that is right here, so
            // only profiles registered above this line are included; a profile registered after
            // this call would never be added.
            container.RegisterInstance(new MapperConfiguration(cfg =>
            {
                // GetContainer exposes the underlying Unity container, which supports
                // Resolve(Type) and ResolveAll.
                var currentContainer = container.GetContainer();
                // AutoMapper then creates resolvers and converters named in profiles through
                // Unity, so their constructor dependencies are injected instead of requiring
                // parameterless constructors.
                cfg.ConstructServicesUsing(type => currentContainer.Resolve(type));
                // No mapping from methods: AutoMapper 10 fails on the generic LINQ methods of .NET 7 and later.
                cfg.ShouldMapMethod = method => false;

                // Every profile was registered as a singleton, so each is created once here and
                // added once to the configuration.
                foreach (var profile in currentContainer.ResolveAll<Profile>())
                    cfg.AddProfile(profile);
            }));

            // The configuration registered just above is resolved back from the container and used
            // to create a single mapper.
            var mapper = container.GetContainer().Resolve<MapperConfiguration>().CreateMapper();
            // The instance is registered under the IMapper type that CreateMapper returns, so
            // every consumer gets this one mapper and the configuration is not rebuilt per
            // resolve.
            container.RegisterInstance(mapper);
        }
    }

}
