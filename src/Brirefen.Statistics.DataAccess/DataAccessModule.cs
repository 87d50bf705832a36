/*
 * Registers the data-access storage factories, the repositories and the repository initializer
 * with Prism's container, each one as a singleton. Each interface therefore resolves to one shared
 * instance for the container's lifetime.
 */
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Repositories;
using Brirefen.Statistics.Helpers;
using Prism.Ioc;

namespace Brirefen.Statistics.DataAccess
{
    public class DataAccessModule : IUnityModule
    {
        public void RegisterServices(IContainerRegistry container)
        {
            Guard.ArgumentNotNull(container, nameof(container));

            // Any type that takes these factories as dependencies receives the same shared
            // instances.
            container.RegisterSingleton<IJsonFileStorageFactory, JsonFileStorageFactory>();
            container.RegisterSingleton<IKeyValueStorageFactory, SqliteKeyValueStorageFactory>();

            // Each repository is one shared instance, so any state it keeps is seen by every
            // consumer. ApplicationSettings and UserSettingsService, for example, read and write
            // their records through these repositories.
            container.RegisterSingleton<IAppConfigurationRepository, AppConfigurationRepository>();
            container.RegisterSingleton<IApplicationSettingsRepository, ApplicationSettingsRepository>();
            container.RegisterSingleton<ICharacteristicUnitFormatRepository, CharacteristicUnitFormatRepository>();
            container.RegisterSingleton<IChartRepository, ChartRepository>();
            container.RegisterSingleton<IDataSyncRepository, DataSyncRepository>();
            container.RegisterSingleton<IDimensionDefinitionRepository, DimensionDefinitionRepository>();
            container.RegisterSingleton<IDocumentRepository, DocumentRepository>();
            container.RegisterSingleton<IEnumOrderingRepository, EnumOrderingRepository>();
            container.RegisterSingleton<IEnumRepository, EnumRepository>();
            container.RegisterSingleton<IFilterRepository, FilterRepository>();
            container.RegisterSingleton<IIconRepository, IconRepository>();
            container.RegisterSingleton<IMaterialStateGroupUnitFormatRepository, MaterialStateGroupUnitFormatRepository>();
            container.RegisterSingleton<IStatisticsRepository, StatisticsRepository>();
            container.RegisterSingleton<ITranslationRepository, TranslationRepository>();
            container.RegisterSingleton<IUnitRepository, UnitRepository>();
            container.RegisterSingleton<IUserSessionRepository, UserSessionRepository>();
            container.RegisterSingleton<IUserSettingsRepository, UserSettingsRepository>();

            // The initializer is a singleton too, and it is resolved through its interface like
            // the repositories.
            container.RegisterSingleton<IRepositoryInitializer, RepositoryInitializer>();
        }
    }
}
