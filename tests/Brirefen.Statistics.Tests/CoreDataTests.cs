/*
 * Tests the core data services end to end on a TestPlatform folder: each test starts a container,
 * runs the start steps of StartAsync in their order, then reads statistics, filters, documents,
 * reports and synced resources as the app would. Starting again through StartAsync on the same
 * platform reuses its folder, which lets a test delete or corrupt files and see what the next
 * start does with them. The test class itself answers the display density, and StandIn, a
 * DispatchProxy, answers telemetry and, when it is passed in, the Services API.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Providers;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Newtonsoft.Json;
using Prism.Unity;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so each test has its
    /// own platform.
    /// </summary>
    public class CoreDataTests : IDisposable, IDisplayDensityProvider
    {
        private readonly TestPlatform platform = new TestPlatform();

        public void Dispose() => platform.Dispose();

        public double GetDisplayDensity() => 2;

        // A start up to the Loading page's repositories: the seed if necessary, the sign-in, the repositories.
        private async Task<UnityContainerExtension> StartAsync(IServicesWebService servicesWebService = null)
        {
            // Each call gives a new container over the same platform folder, so later calls see
            // what earlier starts left there.
            var container = platform.Start();
            container.RegisterInstance<IDisplayDensityProvider>(this);
            // Telemetry calls go to StandIn, where every void call does nothing.
            container.RegisterInstance(DispatchProxy.Create<IMetrics, StandIn>());
            // A given web service replaces the registration; without one, nothing is registered
            // for it here.
            if (servicesWebService != null)
            {
                container.RegisterInstance(servicesWebService);
            }

            // Each step is awaited before the next, so seed extraction comes before
            // initialization, and sign-in comes before the repositories are initialized and the
            // translation cache is filled.
            await container.Resolve<ISeederService>().ExtractIfNecessaryAsync();
            await container.Resolve<IInitializer>().InitializeAsync();
            await container.Resolve<IUserSessionService>().SignUpOrInAsync();
            await container.Resolve<IMobileCore>().InitializeRepositoriesAsync();
            await container.Resolve<ITranslationProvider>().RefreshCacheAsync();
            return container;
        }

        private static async Task<int> StatisticsCountAsync(UnityContainerExtension container) =>
            (await container.Resolve<IStatisticsRepository>().GetAllStatisticHeadersAsync()).Count;

        [Fact]
        public async Task SeedIsExtractedIntoAnEmptyFolderOnceAndAgainWhenTheStatisticsWereWiped()
        {
            var container = await StartAsync();
            // The seed holds seven statistics, an HTML licence agreement and the guidelines PDF of
            // the sample program.
            Assert.Equal(7, await StatisticsCountAsync(container));
            var licenseAgreement = await container.Resolve<IDocumentService>().GetLatestDocumentAsync<LicenseAgreement>("en", "en");
            Assert.Contains("<html", File.ReadAllText(licenseAgreement.StartFile));
            Assert.True(File.Exists(Path.Combine(platform.Folder, "Documents", "SampleProgram_en_1.0", "pdfs", "Guidelines.pdf")));

            // Deleting the extracted licence and starting again must not bring it back, since the
            // folder is no longer empty.
            File.Delete(licenseAgreement.StartFile);
            container = await StartAsync();
            Assert.False(File.Exists(licenseAgreement.StartFile));

            // A new app version wipes the statistics: the next start has the seed's again.
            await container.Resolve<IDeveloperService>().DeleteStatisticsAsync();
            // Deleting the statistics empties the repository at once, and the following start
            // extracts the seed's seven again.
            Assert.Equal(0, await StatisticsCountAsync(container));
            Assert.Equal(7, await StatisticsCountAsync(await StartAsync()));
        }

        [Fact]
        public async Task AllDataAreAvailableAfterTheSeedUntilARepositoryIsCorrupted()
        {
            var container = await StartAsync();
            var mobileCore = container.Resolve<IMobileCore>();
            var percentages = new List<int>();
            // Subscribing before a second initialization captures its progress, whose last report
            // must be 100 percent.
            mobileCore.RepositoryInitializationProgress += (s, e) => percentages.Add(e.PercentageDone);
            await mobileCore.InitializeRepositoriesAsync();
            Assert.Equal(100, percentages.Last());
            Assert.True(await container.Resolve<IDataSyncMetadataService>().IsAllDataAvailable());

            // An unterminated JSON array written over the translation entries file leaves that
            // repository unreadable on the next start.
            File.WriteAllText(Path.Combine(platform.Folder, "TranslationEntry.0.json"), "[{");
            container = await StartAsync();
            Assert.False(await container.Resolve<IDataSyncMetadataService>().IsAllDataAvailable());
        }

        [Fact]
        public async Task Level1FilterValuesComeFromTheSeed()
        {
            var filterValueProvider = (await StartAsync()).Resolve<IFilterValueProvider>();

            var materialStates = await filterValueProvider.GetFilterItemsAsync(EFilterType.MaterialState);
            Assert.Equal(new[] { "Fiber", "Sliver", "Yarn" }, materialStates.Select(i => i.OriginalText));
            Assert.Equal(new[] { "Fiber", "Sliver", "Yarn" }, materialStates.Select(i => i.TranslatedText));
            // An icon key is MaterialStateGroup- followed by the material state.
            Assert.Equal("MaterialStateGroup-Yarn", materialStates.Last().IconKey);
            Assert.Equal(new[] { "RovingToCop" }, (await filterValueProvider.GetFilterItemsAsync(EFilterType.ProcessSequence)).Select(i => i.OriginalText));
        }

        [Fact]
        public async Task YarnOffersTheLevel2FiltersOfItsStatistics()
        {
            var container = await StartAsync();
            await container.Resolve<IFilterService>().SetSingleFilterAsync(EFilterType.MaterialState, "Yarn");

            var possibleFilters = await container.Resolve<IFilterSelectionProvider>().GetPossibleFiltersAsync();
            // Assert.Subset takes the superset first, so the five listed filters must all be among
            // the possible ones; more may be offered.
            Assert.Subset(possibleFilters.ToHashSet(), new[] { EFilterType.MaterialStateType, EFilterType.MaterialStateForm, EFilterType.YarnApplication, EFilterType.FabricApplication, EFilterType.RawMaterialBlendRatio }.ToHashSet());
            // The form filter is left out of the current filters here, so its values are limited
            // only by the yarn filter: Cop and Package.
            var forms = await container.Resolve<IFilterValueProvider>().GetFilterItemsWithCurrentFilterAppliedAndExcludedFiltersAsync(EFilterType.MaterialStateForm, new[] { EFilterType.MaterialStateForm });
            Assert.Equal(new[] { "Cop", "Package" }, forms.Select(i => i.OriginalText));
            // Ne is the default unit the interactive table offers for yarn.
            Assert.Equal("Ne", (await container.Resolve<IInteractiveTableService>().GetInteractiveTableDataAsync()).DefaultUnit);

            // Statistics are ordered by material state type.
            var ringYarn = await container.Resolve<IStatisticsRepository>().GetStatisticByIdentifierAsync("YRN-001");
            // The JSON round trip makes a separate deep copy, so Assert.Same can tell the ring
            // yarn from the rotor yarn, which differs only in its material state type.
            var rotorYarn = JsonConvert.DeserializeObject<Statistic>(JsonConvert.SerializeObject(ringYarn));
            rotorYarn.StatisticsDescription.MaterialStateType = "RotorYarn";
            // The rotor copy is passed first, yet the ring yarn must come out first.
            Assert.Same(ringYarn, (await container.Resolve<IOrderingService>().OrderStatisticsAsync(new[] { rotorYarn, ringYarn })).First());
        }

        [Fact]
        public async Task ReportHasAPagePerStatistic()
        {
            var container = await StartAsync();
            var filterService = container.Resolve<IFilterService>();
            var chartProvider = container.Resolve<IChartProvider>();
            await filterService.SetSingleFilterAsync(EFilterType.MaterialState, "Yarn");
            var reportConfig = new ReportConfig { ShowChartsInsteadOfTables = true };
            foreach (var id in new[] { "YRN-001", "YRN-003" })
            {
                // The chart data of each statistic is fetched under the Yarn filter and stored in
                // the report config.
                reportConfig.Statistics.Add(new ReportStatisticConfig { StatisticId = id, ChartData = await chartProvider.GetChartDataAsync(id, new ChartDataConfig()) });
            }

            // The blend of polyester of 1.2-1.3 dtex and cotton, of the rotor yarn.
            Assert.StartsWith("Cotton/Polyester, 35%/65%, carded, >1dtex", reportConfig.Statistics[1].ChartData.FullStatisticDescriptions);

            var path = await container.Resolve<IReportService>().CreateReportAsync(reportConfig);
            // The report is written inside the platform folder.
            Assert.StartsWith(platform.Folder, path);
            // Latin-1 turns every byte into one character, so the regex can scan the binary PDF;
            // the \b keeps /Type /Pages from counting, leaving one page object for each statistic.
            var pdf = Encoding.Latin1.GetString(File.ReadAllBytes(path));
            Assert.Equal(2, Regex.Matches(pdf, @"/Type\s*/Page\b").Count);

            // The two charts of the sliver statistic each have their table.
            await filterService.SetSingleFilterAsync(EFilterType.MaterialState, "Sliver");
            // Each of the two tables reports percent as its unit.
            Assert.Equal(new[] { "%", "%" }, (await chartProvider.GetChartDataAsync("SLV-001", new ChartDataConfig())).ChartTables.Select(t => t.Unit));
        }

        [Fact]
        public async Task ResourceUpdatesStoreWhatTheAppReads()
        {
            // The Services API calls are answered by StandIn within this process.
            var container = await StartAsync(DispatchProxy.Create<IServicesWebService, StandIn>());
            var translationSyncService = container.Resolve<ITranslationSyncService>();
            var dataSyncRepository = container.Resolve<IDataSyncRepository>();

            // No translations newer than the last update: an update that succeeded.
            Assert.True(await translationSyncService.UpdateTranslationsAsync(new DateTime(2024, 1, 1), new DateTime(2024, 1, 1)));

            // Without a last update (a corrupted repository) the data store's translations are loaded too.
            await dataSyncRepository.UpdateDataSyncMetadataAsync(d => d.LastTranslationSynchronization = null);
            Assert.True(await translationSyncService.UpdateTranslationsAsync(new DateTime(2024, 1, 1), new DateTime(2024, 1, 1)));
            Assert.Equal("New", await container.Resolve<ITranslationRepository>().GetTranslationAsync("BrirefenStatisticsDataStore", "New", "en"));
            // The update must record a new sync time.
            Assert.NotNull((await dataSyncRepository.GetDataSyncMetadataAsync()).LastTranslationSynchronization);

            // Icons come in the resolution the icon provider shows.
            Assert.True(await container.Resolve<IIconSyncService>().UpdateIconsAsync(DateTime.UtcNow, DateTime.UtcNow));
            // The icon stored under the key New must hold the SVG text that StandIn packed.
            Assert.Equal("<svg/>", Encoding.UTF8.GetString((await container.Resolve<IIconProvider>().GetAllDataStoreIconsAsync())["New"].Binary));
        }

        // Telemetry (the Mobile part's) does nothing; the Services API gives one new translation of each application
        // and packs one new data store icon in the resolution asked for.
        public class StandIn : DispatchProxy
        {
            /// <summary>
            /// Calls are told apart by return type: void, a task of a translation list, and any
            /// other, which is answered as an icon archive.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                if (targetMethod.ReturnType == typeof(void))
                {
                    return null;
                }

                if (targetMethod.ReturnType == typeof(Task<HttpRequestResult<IList<TranslationEntry>>>))
                {
                    // Methods whose names contain DataStore give data store translations; all
                    // others give app translations.
                    var applicationId = targetMethod.Name.Contains("DataStore") ? "BrirefenStatisticsDataStore" : "BrirefenStatisticsApp";
                    IList<TranslationEntry> translations = new[] { new TranslationEntry(applicationId, "New", "en", "New") };
                    return Task.FromResult(new HttpRequestResult<IList<TranslationEntry>>(EHttpRequestState.Success, translations));
                }

                // The second argument is read as the resolution, and both the icon list and the
                // file name carry it, so the two match.
                var resolution = args[1].ToString();
                var zip = new MemoryStream();
                // leaveOpen is true, so disposing the archive writes its end without closing the
                // memory stream returned below.
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    Write(archive, "icons.json", $"[{{\"applicationId\":\"BrirefenStatisticsDataStore\",\"key\":\"New\",\"resolution\":\"{resolution}\",\"mediaType\":\"image/svg+xml\"}}]");
                    Write(archive, $"New_{resolution}.svg", "<svg/>");
                }

                // Rewound so the reader starts at the beginning of the archive.
                zip.Position = 0;
                return Task.FromResult(new HttpRequestResult<System.IO.Stream>(EHttpRequestState.Success, zip));
            }

            private static void Write(ZipArchive archive, string name, string text)
            {
                // Disposing the writer flushes the text and closes the entry, since in create mode
                // only one entry can be open at a time.
                using var writer = new StreamWriter(archive.CreateEntry(name).Open());
                writer.Write(text);
            }
        }
    }
}
