/*
 * Integration tests that run the data access module on a temporary folder, calling Start again
 * whenever data must come back from disk instead of from memory. Each test stores data through a
 * repository, restarts, and checks what is read back. Some tests also inspect the batch files,
 * backups and corruption flags that JsonFileStorage produces. Host serves as database folder, log
 * folder and exception logger, and collects logged exceptions into one list kept across restarts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Logging;
using Brirefen.Statistics.Logging.Contract.Required;
using Newtonsoft.Json;
using Prism.Unity;
using Xunit;
using DomainChart = Brirefen.Statistics.Domain.Chart;

namespace Brirefen.Statistics.Tests
{
    public class DataAccessTests : IDisposable
    {
        private readonly string directory = Directory.CreateTempSubdirectory().FullName;
        private readonly List<Exception> loggedExceptions = new List<Exception>();

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, and this removes
        /// it with all files and backups written.
        /// </summary>
        public void Dispose() => Directory.Delete(directory, true);

        // A new registry is a new start of the app on the same folder.
        private UnityContainerExtension Start()
        {
            var registry = new UnityContainerExtension();
            // Every start shares the same folder and exception list, so exceptions from any start
            // collect in loggedExceptions.
            var host = new Host(directory, loggedExceptions);
            registry.RegisterInstance<IDatabaseDirectoryProvider>(host);
            registry.RegisterInstance<ILogDirectoryProvider>(host);
            registry.RegisterInstance<IDataAccessExceptionLogger>(host);
            new LoggingModule().RegisterServices(registry);
            new DataAccessModule().RegisterServices(registry);
            return registry;
        }

        private static Statistic NewStatistic(string id, string materialStateType, string yarnMaterial) => new Statistic
        {
            StatisticHeader = new StatisticHeader { Identification = id },
            StatisticsDescription = new StatisticsDescription
            {
                MaterialStateType = materialStateType,
                Blend = new MaterialBlend { Parts = new List<BlendPart> { new BlendPart { Material = new Material { YarnMaterial = yarnMaterial } } } }
            }
        };

        [Fact]
        public async Task StatisticsAreFoundByFilterStoredEncryptedAndBackedUp()
        {
            var repository = Start().Resolve<IStatisticsRepository>();
            // Yarn groups the Ring material state, which lets the MaterialState filter below match
            // statistics whose state is Ring.
            await repository.UpdateMaterialStateGroupingsAsync(new[] { new MaterialStateGrouping("Yarn", 1, new List<string> { "Ring" }) });
            await repository.UpdateStatisticsAsync(new[] { NewStatistic("S1", "Ring", "Cotton"), NewStatistic("S2", "Ring", "Polyester"), NewStatistic("S3", "Roving", "Cotton") });
            // A backup folder dated far in the past, which the save that follows has to prune
            // while keeping today's folder.
            var oldBackup = Directory.CreateDirectory(Path.Combine(directory, "Backup", "Statistic", "20000101")).FullName;
            // Adds S4 without removing S1 to S3, since the query after the restart still finds S1.
            await repository.UpdateStatisticsAsync(new[] { NewStatistic("S4", "Ring", "Cotton") });

            repository = Start().Resolve<IStatisticsRepository>();
            // Yarn keeps S1, S2 and S4 (Ring; S3 is Roving), and Cotton then drops S2 (Polyester),
            // leaving S1 and S4.
            var found = await repository.GetStatisticsByFilterAsync(new[]
            {
                new Filter { Type = EDomainFilterType.MaterialState, Value = "Yarn" },
                new Filter { Type = EDomainFilterType.YarnMaterial, Value = "Cotton" }
            });

            Assert.Equal(new[] { "S1", "S4" }, found.Select(s => s.StatisticHeader.Identification).OrderBy(s => s));
            // The statistics batch holds no readable JSON, so this store is encrypted, while the
            // grouping file below still shows Ring in plain text.
            var file = File.ReadAllText(Path.Combine(directory, "Statistic.0.json"));
            Assert.DoesNotContain("statisticHeader", file);
            Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<List<Statistic>>(file));
            Assert.Contains("Ring", File.ReadAllText(Path.Combine(directory, "MaterialStateGrouping.0.json")));
            Assert.False(Directory.Exists(oldBackup));
            // Only today's backup folder remains once the dated one is gone.
            Assert.Single(Directory.GetDirectories(Path.Combine(directory, "Backup", "Statistic")));
        }

        [Fact]
        public async Task FilterProfileIsSavedRenamedAndDeleted()
        {
            var repository = Start().Resolve<IFilterRepository>();
            // The current profile is created first; after the saved one is deleted, it is the only
            // profile of u1 left.
            int currentId = await repository.InitializeCurrentFilterProfileAsync("u1");
            await repository.SetFilterAsync(currentId, EDomainFilterType.MaterialStateType, "Ring");
            var current = await repository.GetCurrentFilterProfileAsync("u1");
            // The saved profile reuses the filters read from the current one, so the Ring filter
            // carries over.
            int savedId = await repository.CreateFilterProfileAsync(new FilterProfile { UserId = "u1", Name = "Mine", Filters = current.Filters });
            await repository.RenameFilterProfileAsync(savedId, "Ring yarns");

            // Reading after a restart shows that the rename reached the disk.
            repository = Start().Resolve<IFilterRepository>();
            var saved = await repository.GetFilterProfileAsync(savedId);
            Assert.Equal("Ring yarns", saved.Name);
            Assert.Equal("Ring", (await repository.GetFilterAsync<string>(savedId, EDomainFilterType.MaterialStateType)).Value);
            Assert.Equal(savedId, (await repository.ExistsAsync("u1", "Ring yarns")).Id);

            await repository.DeleteFilterProfileAsync(savedId);
            Assert.False((await repository.ExistsAsync("u1", "Ring yarns")).Exists);
            Assert.Equal(currentId, Assert.Single(await repository.GetFilterProfilesAsync("u1")).Id);
        }

        [Fact]
        public async Task TranslationsAreKeptPerLanguageAndSettingsPerUser()
        {
            var registry = Start();
            var translations = registry.Resolve<ITranslationRepository>();
            await translations.UpdateTranslationsAsync(new[] { new TranslationEntry("app", "Hello", "en", "Hello"), new TranslationEntry("app", "Hello", "de", "Hallo") });
            // Updating the en entry replaces Hello with Hi and leaves the de entry as it was.
            await translations.UpdateTranslationsAsync(new[] { new TranslationEntry("app", "Hello", "en", "Hi") });
            var settings = registry.Resolve<IUserSettingsRepository>();
            await settings.UpdateUserSettingsAsync(new UserSettings { UserId = "u1", Language = "de" });
            await settings.UpdateUserSettingsAsync(new UserSettings { UserId = "u2", Language = "en" });

            registry = Start();
            translations = registry.Resolve<ITranslationRepository>();
            Assert.Equal("Hi", Assert.Single(await translations.GetAllTranslationsByLanguageAsync("en")).Translation);
            Assert.Equal("Hallo", await translations.GetTranslationAsync("app", "Hello", "de"));
            Assert.Equal(new[] { "de", "en" }, (await translations.GetLanguagesAsync()).OrderBy(l => l));
            settings = registry.Resolve<IUserSettingsRepository>();
            Assert.Equal("de", (await settings.GetUserSettingsAsync("u1")).Language);
            Assert.Equal("en", (await settings.GetUserSettingsAsync("u2")).Language);
            // An unknown user yields settings with a null Language, not null settings.
            Assert.Null((await settings.GetUserSettingsAsync("u3")).Language);
        }

        [Fact]
        public async Task DamagedFileIsReportedCorruptedUntilStoredAnew()
        {
            await Start().Resolve<ITranslationRepository>().UpdateTranslationsAsync(new[] { new TranslationEntry("app", "Hello", "en", "Hello") });
            // Overwrites the stored batch with truncated JSON so that the next load fails.
            File.WriteAllText(Path.Combine(directory, "TranslationEntry.0.json"), "[{\"key\": \"Hel");

            var registry = Start();
            var initializer = registry.Resolve<IRepositoryInitializer>();
            var progress = new List<RepositoryInitializationProgressEventArgs>();
            initializer.InitializationProgress += (s, e) => progress.Add(e);
            // With the damaged store, InitializeAsync returns false, while progress is still
            // raised 16 times and the last event reports 16 initialized.
            Assert.False(await initializer.InitializeAsync());
            Assert.Equal(16, progress.Count);
            Assert.Equal(16, progress.Last().RepositoriesInitialized);

            var translations = registry.Resolve<ITranslationRepository>();
            Assert.True(translations.IsCorrupted);
            // Only the damaged store is flagged; the filter store loads normally.
            Assert.False(registry.Resolve<IFilterRepository>().IsCorrupted);
            Assert.NotEmpty(loggedExceptions);

            // A successful write clears the flag at once, and a fresh start then reads the new
            // data without error.
            await translations.UpdateTranslationsAsync(new[] { new TranslationEntry("app", "Hello", "en", "Hi") });
            Assert.False(translations.IsCorrupted);
            translations = Start().Resolve<ITranslationRepository>();
            Assert.True(await translations.InitializeAsync());
            Assert.Equal("Hi", await translations.GetTranslationAsync("app", "Hello", "en"));
        }

        // A write that fails (here the serializer, on a list holding itself) leaves the stored items as they were.
        [Fact]
        public async Task FailedWriteKeepsTheStoredItems()
        {
            string file = Path.Combine(directory, "Items.json");
            // Built directly, not through the module: an encrypted store with 30 days of backups
            // in the test folder.
            var storage = new JsonFileStorage<List<object>>(file, true, 30, new Host(directory, loggedExceptions));
            await storage.SetAsync(new[] { new List<object> { "kept" } });
            var loop = new List<object>();
            // A list holding itself makes serialization throw on the reference loop while the
            // temporary batch file is written.
            loop.Add(loop);
            await Assert.ThrowsAsync<JsonSerializationException>(() => storage.SetAsync(new[] { loop }));

            // A new instance reads from disk, not from the first instance's cache, and still finds
            // the list saved before the failed write.
            var stored = await new JsonFileStorage<List<object>>(file, true, 30, new Host(directory, loggedExceptions)).GetAsync();
            Assert.Equal("kept", Assert.Single(Assert.Single(stored)));
        }

        [Fact]
        public async Task ChartsAndUnitsRoundTripThroughTheKeyValueStorage()
        {
            var registry = Start();
            var charts = registry.Resolve<IChartRepository>();
            // Nothing is stored yet and InitializeAsync reports false; after the restart below it
            // reports true.
            Assert.False(await charts.InitializeAsync());
            var line = new Line { StartHorizontalValue = 1, EndHorizontalValue = 2, StartVerticalValue = 3, EndVerticalValue = 4, Percentile = 50 };
            await charts.UpdateChartsAsync(new[] { new DomainChart { Identification = "S1", MultiLineChart = new MultiLineChart { Lines = new List<Line> { line }, LabelPlacement = "Left" } } });
            await registry.Resolve<IUnitRepository>().AddUnitsForMaterialStateGroup("Yarn", new[] { "Ne", "Tex" });

            registry = Start();
            charts = registry.Resolve<IChartRepository>();
            Assert.True(await charts.InitializeAsync());
            var chart = await charts.GetChartByStatisticIdentifierAsync("S1");
            Assert.Equal("Left", chart.MultiLineChart.LabelPlacement);
            Assert.Equal(50, Assert.Single(chart.MultiLineChart.Lines).Percentile);
            var units = registry.Resolve<IUnitRepository>();
            // The units come back in the order they were added.
            Assert.Equal(new[] { "Ne", "Tex" }, await units.GetUnitsForMaterialStateGroup("Yarn"));
            await units.RemoveUnitsForMaterialStateGroup("Yarn");
            // Removing the group's units makes ContainsUnitsForMaterialStateGroupAsync report
            // false.
            Assert.False(await units.ContainsUnitsForMaterialStateGroupAsync("Yarn"));
        }

        private class Host : IDatabaseDirectoryProvider, ILogDirectoryProvider, IDataAccessExceptionLogger
        {
            private readonly string directory;
            private readonly List<Exception> exceptions;

            public Host(string directory, List<Exception> exceptions)
            {
                this.directory = directory;
                this.exceptions = exceptions;
            }

            public string GetDatabaseDirectoryPath() => directory;

            public string GetLogDirectoryPath() => directory;

            public void LogException(Exception exception) => exceptions.Add(exception);
        }
    }
}
