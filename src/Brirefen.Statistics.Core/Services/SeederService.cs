/*
 * ExtractIfNecessaryAsync is the only public entry point. It returns early when repository files
 * exist and the stored statistics date is set; otherwise it writes every seed list. Each list is
 * loaded by name through ReadBytes, which reads the embedded resource into memory. ReadList turns
 * list files into IList<T> through JsonHelper, and Read turns single-object files into T with
 * Newtonsoft.Json. The stored synchronization dates are the last thing written, and the
 * early-return check looks only at the statistics date among them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// Stores the seed that ships in this assembly (resources "Seed/&lt;file&gt;") when the app starts without data or without statistics
    /// (a new app version wipes them): the statistics the way the statistics update stores them, the other lists into their repositories,
    /// the documents' files into the documents folder, and last the synchronization dates, so that an interrupted seeding is done again.
    /// </summary>
    public class SeederService : ISeederService
    {
        /// <summary>
        /// ReadBytes puts this prefix in front of each file name, and ExtractDocumentFilesAsync
        /// removes it to get the path below the database folder.
        /// </summary>
        private const string SeedPrefix = "Seed/";
        /// <summary>
        /// Evaluates to "Seed/Documents/", the resource folder whose entries are copied as files.
        /// </summary>
        private const string DocumentsPrefix = SeedPrefix + "Documents/";

        private readonly IDataSyncRepository dataSyncRepository;
        private readonly IStatisticsRepository statisticsRepository;
        private readonly IChartRepository chartRepository;
        private readonly ICharacteristicUnitFormatRepository characteristicUnitFormatRepository;
        private readonly IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository;
        private readonly IEnumOrderingRepository enumOrderingRepository;
        private readonly IEnumRepository enumRepository;
        private readonly IDimensionDefinitionRepository dimensionDefinitionRepository;
        private readonly ITranslationRepository translationRepository;
        private readonly IIconRepository iconRepository;
        private readonly IDocumentRepository documentRepository;
        private readonly IAppConfigurationRepository appConfigurationRepository;
        private readonly IStatisticsApiEntityCleaner statisticsApiEntityCleaner;
        private readonly IStatisticAndChartSeparator statisticAndChartSeparator;
        private readonly IDatabaseDirectoryProvider databaseDirectoryProvider;
        private readonly IFileSystemAccess fileSystemAccess;
        /// <summary>
        /// The assembly holding SeederService; every seed resource is looked up here.
        /// </summary>
        private readonly Assembly assembly = typeof(SeederService).GetTypeInfo().Assembly;

        public SeederService(
            IDataSyncRepository dataSyncRepository,
            IStatisticsRepository statisticsRepository,
            IChartRepository chartRepository,
            ICharacteristicUnitFormatRepository characteristicUnitFormatRepository,
            IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository,
            IEnumOrderingRepository enumOrderingRepository,
            IEnumRepository enumRepository,
            IDimensionDefinitionRepository dimensionDefinitionRepository,
            ITranslationRepository translationRepository,
            IIconRepository iconRepository,
            IDocumentRepository documentRepository,
            IAppConfigurationRepository appConfigurationRepository,
            IStatisticsApiEntityCleaner statisticsApiEntityCleaner,
            IStatisticAndChartSeparator statisticAndChartSeparator,
            IDatabaseDirectoryProvider databaseDirectoryProvider,
            IFileSystemAccess fileSystemAccess)
        {
            Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(chartRepository, nameof(chartRepository));
            Guard.ArgumentNotNull(characteristicUnitFormatRepository, nameof(characteristicUnitFormatRepository));
            Guard.ArgumentNotNull(materialStateGroupUnitFormatRepository, nameof(materialStateGroupUnitFormatRepository));
            Guard.ArgumentNotNull(enumOrderingRepository, nameof(enumOrderingRepository));
            Guard.ArgumentNotNull(enumRepository, nameof(enumRepository));
            Guard.ArgumentNotNull(dimensionDefinitionRepository, nameof(dimensionDefinitionRepository));
            Guard.ArgumentNotNull(translationRepository, nameof(translationRepository));
            Guard.ArgumentNotNull(iconRepository, nameof(iconRepository));
            Guard.ArgumentNotNull(documentRepository, nameof(documentRepository));
            Guard.ArgumentNotNull(appConfigurationRepository, nameof(appConfigurationRepository));
            Guard.ArgumentNotNull(statisticsApiEntityCleaner, nameof(statisticsApiEntityCleaner));
            Guard.ArgumentNotNull(statisticAndChartSeparator, nameof(statisticAndChartSeparator));
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));
            Guard.ArgumentNotNull(fileSystemAccess, nameof(fileSystemAccess));

            this.dataSyncRepository = dataSyncRepository;
            this.statisticsRepository = statisticsRepository;
            this.chartRepository = chartRepository;
            this.characteristicUnitFormatRepository = characteristicUnitFormatRepository;
            this.materialStateGroupUnitFormatRepository = materialStateGroupUnitFormatRepository;
            this.enumOrderingRepository = enumOrderingRepository;
            this.enumRepository = enumRepository;
            this.dimensionDefinitionRepository = dimensionDefinitionRepository;
            this.translationRepository = translationRepository;
            this.iconRepository = iconRepository;
            this.documentRepository = documentRepository;
            this.appConfigurationRepository = appConfigurationRepository;
            this.statisticsApiEntityCleaner = statisticsApiEntityCleaner;
            this.statisticAndChartSeparator = statisticAndChartSeparator;
            this.databaseDirectoryProvider = databaseDirectoryProvider;
            this.fileSystemAccess = fileSystemAccess;
        }

        public async Task ExtractIfNecessaryAsync()
        {
            // Because of the &&, the stored metadata is read only when files exist. Existing files
            // with a cleared statistics date, such as after
            // DeveloperService.DeleteStatisticsAsync, make the whole seed run again, other lists
            // included.
            if (this.dataSyncRepository.HasExistingFiles()
                && (await this.dataSyncRepository.GetDataSyncMetadataAsync().ConfigureAwait(false)).LastStatisticsSynchronization.IsNotNullOrDefault())
            {
                return;
            }

            // Each statistic goes through CleanStatistic before the split, so the split sees
            // cleaned objects.
            var statistics = this.ReadList<Statistic>("statistics.json");
            statistics.ForEach(this.statisticsApiEntityCleaner.CleanStatistic);
            // The split yields pairs, each holding a Statistic and its Chart; the two halves are
            // stored in separate repositories below.
            var statisticsWithCharts = this.statisticAndChartSeparator.SplitChartsFromStatistic(statistics);
            // Clearing first keeps statistics from an earlier or interrupted seed from staying
            // beside the new ones.
            await this.statisticsRepository.DeleteAllStatisticsAsync().ConfigureAwait(false);
            await this.statisticsRepository.UpdateStatisticsAsync(statisticsWithCharts.Select(c => c.Statistic)).ConfigureAwait(false);
            // The charts' table is made when the repository is initialized, which comes after the seed.
            await this.chartRepository.InitializeAsync().ConfigureAwait(false);
            await this.chartRepository.UpdateChartsAsync(statisticsWithCharts.Select(c => c.Chart)).ConfigureAwait(false);
            // Each file is read just before its store call. If a resource is missing,
            // GetManifestResourceStream yields null and ReadBytes throws at that point; the lists
            // stored so far stay, and the dates are never written.
            await this.statisticsRepository.UpdateMaterialStateGroupingsAsync(this.ReadList<MaterialStateGrouping>("materialStateGroupings.json")).ConfigureAwait(false);
            await this.statisticsRepository.UpdateProcessSequencesAsync(this.ReadList<ProcessSequence>("processSequences.json")).ConfigureAwait(false);
            await this.statisticsRepository.UpdateBrirefenProductCharacteristicGroupingsAsync(
                this.ReadList<BrirefenProductCharacteristicGrouping>("brirefenProductCharacteristicGroupings.json")).ConfigureAwait(false);
            await this.characteristicUnitFormatRepository.UpdateCharacteristicUnitFormatsAsync(
                this.ReadList<CharacteristicUnitFormat>("characteristicUnitFormats.json")).ConfigureAwait(false);
            await this.materialStateGroupUnitFormatRepository.UpdateMaterialStateGroupUnitFormatsAsync(
                this.ReadList<MaterialStateGroupUnitFormat>("materialStateGroupUnitFormats.json")).ConfigureAwait(false);
            await this.dimensionDefinitionRepository.UpdateDimensionDefinitionsAsync(this.ReadList<DimensionDefinitionEntry>("dimensionDefinitions.json")).ConfigureAwait(false);
            // The enum ordering, the enums and the app configuration are single objects, so they
            // go through Read instead of ReadList.
            await this.enumOrderingRepository.UpdateDomainModelEnumOrderingAsync(this.Read<DomainModelEnumOrdering>("enumerationOrder.json")).ConfigureAwait(false);
            await this.enumRepository.UpdateDomainModelEnumsAsync(this.Read<DomainModelEnums>("enumerations.json")).ConfigureAwait(false);
            await this.translationRepository.UpdateTranslationsAsync(this.ReadList<TranslationEntry>("translations.json")).ConfigureAwait(false);
            await this.iconRepository.UpdateIconsAsync(this.ReadList<IconEntry>("icons.json")).ConfigureAwait(false);
            await this.appConfigurationRepository.UpdateAppConfigurationAsync(this.Read<AppConfiguration>("appConfiguration.json")).ConfigureAwait(false);
            // The document list is stored before the document files are copied.
            await this.documentRepository.UpdateDocumentsAsync(this.ReadList<Document>("documents.json")).ConfigureAwait(false);
            await this.ExtractDocumentFilesAsync().ConfigureAwait(false);

            // The dates come from the seed itself, not from the current time.
            var dataSyncMetadata = this.Read<DataSyncMetadata>("dataSyncMetadata.json");
            // Only the four dates are set through the update delegate; any other fields of the
            // stored metadata keep their values.
            await this.dataSyncRepository.UpdateDataSyncMetadataAsync(c =>
            {
                c.LastStatisticsSynchronization = dataSyncMetadata.LastStatisticsSynchronization;
                c.LastTranslationSynchronization = dataSyncMetadata.LastTranslationSynchronization;
                c.LastIconSynchronization = dataSyncMetadata.LastIconSynchronization;
                c.LastDocumentSynchronization = dataSyncMetadata.LastDocumentSynchronization;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies "Seed/Documents/&lt;Key&gt;_&lt;language&gt;_&lt;version&gt;/…" to "&lt;database folder&gt;/Documents/…", where the document service reads them.
        /// </summary>
        private async Task ExtractDocumentFilesAsync()
        {
            var databaseDirectoryPath = this.databaseDirectoryProvider.GetDatabaseDirectoryPath();
            // Resource names may use backslashes, so they are turned into '/' before the ordinal
            // prefix test. "Seed\Documents\Manual_en_2\a.pdf" and
            // "Seed/Documents/Manual_en_2/a.pdf" both match.
            foreach (var resourceName in this.assembly.GetManifestResourceNames().Where(n => n.Replace('\\', '/').StartsWith(DocumentsPrefix, System.StringComparison.Ordinal)))
            {
                // The prefix is cut from the original name, and then the separators are fixed.
                // "Seed/Documents/Manual_en_2/a.pdf" becomes "Documents/Manual_en_2/a.pdf" and is
                // joined to the database folder.
                var path = Path.Combine(databaseDirectoryPath, resourceName.Substring(SeedPrefix.Length).Replace('\\', '/'));
                // The parent folder is created before the file, because each document may sit in
                // its own sub-folder.
                this.fileSystemAccess.CreateDirectory(Path.GetDirectoryName(path));
                // Both streams are disposed after each copy, so no handle stays open across the
                // loop.
                using (var resource = this.assembly.GetManifestResourceStream(resourceName))
                using (var file = this.fileSystemAccess.CreateFile(path))
                {
                    await resource.CopyToAsync(file).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Used for the files that hold a JSON list; JsonHelper turns the raw bytes into the list.
        /// </summary>
        private IList<T> ReadList<T>(string fileName)
        {
            return JsonHelper.Deserialize<T>(this.ReadBytes(fileName));
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream, a StreamReader and a JsonTextReader, and deserializes
        /// with Newtonsoft's default settings. Disposing the JsonTextReader also closes the inner
        /// readers.
        /// </summary>
        private T Read<T>(string fileName)
        {
            using (var reader = new JsonTextReader(new StreamReader(new MemoryStream(this.ReadBytes(fileName)))))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(reader);
            }
        }

        /// <summary>
        /// Loads the resource named "Seed/" plus fileName completely into memory, so both readers
        /// above work on a byte array rather than on the resource stream.
        /// </summary>
        private byte[] ReadBytes(string fileName)
        {
            using (var resource = this.assembly.GetManifestResourceStream(SeedPrefix + fileName))
            using (var memoryStream = new MemoryStream())
            {
                resource.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
