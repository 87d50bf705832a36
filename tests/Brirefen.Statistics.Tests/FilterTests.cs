using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Mobile.Domain;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.ViewModels.Level2;
using Brirefen.Statistics.Mobile.Views;
using Brirefen.Statistics.Mobile.Views.Level1;
using Brirefen.Statistics.Mobile.Views.Level2;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    /// <summary>
    /// Shares the AppStarts collection, so its tests run one at a time with the other classes that
    /// start an app.
    /// </summary>
    [Collection(nameof(AppStarts))]
    public class FilterTests
    {
        // Licence accepted, signed in through the Login page's command, Loading syncs (the update question answered
        // "download"): level 1.
        private static Task<Level1FilterOverviewPageViewModel> Level1Async(AppRun run) => run.ShownAsync<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>();

        /// <summary>
        /// Single throws unless exactly one tile has that key. The level 2 view model is read only
        /// once its page is shown.
        /// </summary>
        private static async Task<Level2FilterOverviewPageViewModel> Level2Async(AppRun run, Level1FilterOverviewPageViewModel level1, string tile)
        {
            await level1.FilterItems.Single(c => c.Key == tile).SelectedCommand.ExecuteAsync();
            return await run.ShownAsync<Level2FilterOverviewPage, Level2FilterOverviewPageViewModel>();
        }

        // A filter change reloads level 2 in the background: its "show results" text, once it is the one expected.
        private static async Task ShowsAsync(Level2FilterOverviewPageViewModel level2, string text)
        {
            var showResult = level2.NavigationItems.Single(c => c.Type == EActionType.ShowResult);
            // Up to 100 waits of 50 ms, about 5 s. If the text never comes, the assertion below
            // reports the last one shown.
            for (var i = 0; i < 100 && showResult.Text != text; i++)
            {
                await Task.Delay(50);
            }

            Assert.Equal(text, showResult.Text);
            await Task.Delay(300); // the reload stores the profile after showing the count; a user reads it before going on
        }

        // Signed in, the app loads the server's later edition: the added and the revised statistic, FAQ 1.1.
        [Fact]
        public async Task SignInLoadsTheServersLaterEditionAndShowsLevel1()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(true);
            var headers = (await run.Resolve<IStatisticsRepository>().GetAllStatisticHeadersAsync()).ToDictionary(h => h.Identification);
            Assert.Contains("ROV-001", headers.Keys);
            // Only the date is compared. Value throws if the header has no update time.
            Assert.Equal(new DateTime(2024, 6, 3), headers["YRN-001"].LastUpdateUtc.Value.Date);
            Assert.Equal("1.1", (await run.Resolve<IDocumentRepository>().GetLatestDocument("FAQ", "en")).Version);
            // The tiles are compared in order, not only as a set.
            Assert.Equal(new[] { "Fiber", "Sliver", "Roving", "Yarn" }, level1.FilterItems.Select(c => c.Key));
        }

        // The view mode menu of the navigation bar; level 1 again, in the mode chosen, marks the level 1 filter of that mode's last query.
        [Fact]
        public async Task ChoosingTheViewModeShowsLevel1InThatMode()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(true);
            // Opening Yarn's level 2 and going back makes Yarn the tile of the last query in this
            // mode.
            await (await Level2Async(run, level1, "Yarn")).NavigateBackCommand.ExecuteAsync();
            // The view model of the level 1 page now shown, not the one held from before.
            level1 = await Level1Async(run);
            Assert.Equal(new[] { "Yarn" }, level1.FilterItems.Where(c => c.IsSelected).Select(c => c.Key));

            await run.TapAsync(level1.ToggleIsViewModeMenuOpenedCommand);
            Assert.True(level1.IsViewModeMenuOpened);
            await run.TapAsync(level1.SetViewModeInteractiveTableCommand);
            level1 = await Level1Async(run);
            Assert.Equal(EViewMode.InteractiveTable, level1.CurrentViewMode);
            Assert.Equal(new[] { "Fiber", "Sliver", "Roving", "Yarn" }, level1.FilterItems.Select(c => c.Key));
            // The interactive table mode has no last query yet, so no tile is marked.
            Assert.DoesNotContain(level1.FilterItems, c => c.IsSelected);
            var level2 = await Level2Async(run, level1, "Yarn");
            await ShowsAsync(level2, "Show table");

            // Changing the mode from level 2 also leads back to level 1.
            await level2.SetViewModeChartAndTableCommand.ExecuteAsync();
            level1 = await Level1Async(run);
            Assert.Equal(EViewMode.ChartAndTable, level1.CurrentViewMode);
            Assert.DoesNotContain(level1.FilterItems, c => c.IsSelected);
        }

        // A level 1 tile leads to level 2 of its statistics; back on level 1 (the bar's back button), the tile is marked.
        [Fact]
        public async Task Level1TileLeadsToLevel2OfItsStatistics()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(true);
            var level2 = await Level2Async(run, level1, "Roving");
            Assert.Equal("Roving", level2.Title);
            // The text is matched as the app forms it, "1 charts" included.
            await ShowsAsync(level2, "Show 1 charts");
            Assert.Equal(new[] { "Roving" }, level2.FilterControlViewModels.OfType<MaterialStateTypeControlViewModel>().Single().FilterValueItems.Select(c => c.Key));

            await run.TapAsync(level2.NavigateBackCommand);
            level1 = await Level1Async(run);
            Assert.Equal(new[] { "Roving" }, level1.FilterItems.Where(c => c.IsSelected).Select(c => c.Key));
        }

        // Level 2 of yarns: state type, form and application narrow the matching statistics, reset widens them
        // again; a blend partner's process type is chosen on the list selector page; a second partner is added, whose
        // ratio out of its bounds is refused; the results are shown as charts.
        [Fact]
        public async Task Level2FiltersNarrowTheMatchingStatisticsAndShowResultsShowsThem()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(true);
            var level2 = await Level2Async(run, level1, "Yarn");
            // Unfiltered, level 2 of yarns matches 3 statistics.
            await ShowsAsync(level2, "Show 3 charts");
            var controls = level2.FilterControlViewModels.OfType<FilterSelectionControlViewModel>().ToDictionary(c => c.FilterType);
            Task ActAsync(EActionType action) => level2.NavigationItems.Single(c => c.Type == action).SelectedCommand.ExecuteAsync();
            // Each tuple holds a filter, one of its values, and the count with that value alone
            // chosen.
            foreach (var (filter, key, count) in new[] { (EFilterType.MaterialStateType, "RotorYarn", 1), (EFilterType.MaterialStateForm, "Cop", 2), (EFilterType.YarnApplication, "Weaving", 1) })
            {
                await controls[filter].FilterValueItems.Single(c => c.Key == key).SelectedCommand.ExecuteAsync();
                await ShowsAsync(level2, $"Show {count} charts");
                // The reset brings the count back to 3 before the next filter. Filters are never
                // combined, so each expected count holds alone.
                await ActAsync(EActionType.ResetFilter);
                await ShowsAsync(level2, "Show 3 charts");
            }

            var blend = level2.FilterControlViewModels.OfType<BlendFilterControlViewModel>().Single();
            await blend.Blends.Single().NavigateToProcessTypeSelectorCommand.ExecuteAsync();
            var selector = await run.ShownAsync<GenericListSelectorPage, GenericListSelectorPageViewModel>();
            Assert.Equal(new[] { "not specified", "combed", "carded" }, selector.Items.Select(c => c.Name));
            // The last item is "carded". Choosing it returns to level 2 with 1 matching chart.
            selector.SelectedItem = selector.Items.Last();
            await selector.SelectedItemChangedCommand.ExecuteAsync();
            // Read again from the page shown once the selector has closed.
            level2 = await run.ShownAsync<Level2FilterOverviewPage, Level2FilterOverviewPageViewModel>();
            await ShowsAsync(level2, "Show 1 charts");

            // The only blend of two: cotton 35 %, polyester 65 %.
            Assert.True(blend.CanAddBlend);
            await blend.AddBlendCommand.ExecuteAsync();
            await ShowsAsync(level2, "Show 1 charts");
            Assert.Equal(new int?[] { 35, 65 }, blend.Blends.Select(c => c.BlendRatio));
            // 70 lies above the partner's 65 % bound, so it is flagged invalid. The other partner
            // keeps its 65.
            blend.Blends[0].BlendRatio = 70;
            Assert.True(blend.Blends[0].BlendRatioValidator.IsInvalid);
            Assert.Equal(65, blend.Blends[1].BlendRatio);

            await ActAsync(EActionType.ShowResult);
            // One chart, as the "Show 1 charts" text promised.
            Assert.Single((await run.ShownAsync<ChartPage, ChartPageViewModel>()).Charts);
        }

        // The query saved as a profile (an empty name and an existing one refused first), listed, renamed,
        // loaded (its results shown again), deleted; a new query starts over on level 1.
        [Fact]
        public async Task FilterProfilesAreSavedListedRenamedLoadedAndDeleted()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(true);
            var level2 = await Level2Async(run, level1, "Yarn");
            await level2.FilterControlViewModels.OfType<YarnApplicationControlViewModel>().Single().FilterValueItems.Single(c => c.Key == "Weaving").SelectedCommand.ExecuteAsync();
            await ShowsAsync(level2, "Show 1 charts");
            var save = level2.NavigationItems.Single(c => c.Type == EActionType.SaveFilter).SelectedCommand;
            // The answers are taken in order. The first save's name prompt gets "", which is
            // refused, then "Weaving". The second save gets "Weaving", false to the overwrite
            // question, then null, which cancels the name asked again. Adding, dropping or
            // reordering one answer shifts every later dialog.
            foreach (var answer in new object[] { string.Empty, "Weaving", "Weaving", false, null })
            {
                UserDialogs.Answers.Enqueue(answer);
            }

            // Dialogs from earlier steps are dropped, so only these two saves' messages are
            // compared.
            UserDialogs.Shown.Clear();
            await save.ExecuteAsync(); // "" is refused, "Weaving" saved
            await save.ExecuteAsync(); // "Weaving" exists: not overwritten, then cancelled
            // The name prompts are left out. Only the refusal and the overwrite question remain,
            // in that order.
            Assert.Equal(new[] { "Please enter a name.", "A filter profile named 'Weaving' exists. Overwrite it?" }, UserDialogs.Shown.Where(c => !c.StartsWith("Name of")));

            async Task<FilterProfilesPageViewModel> ProfilesAsync()
            {
                await (await Level1Async(run)).NavigateToFilterProfilesCommand.ExecuteAsync();
                return await run.ShownAsync<FilterProfilesPage, FilterProfilesPageViewModel>();
            }

            async Task<string[]> NamesAsync(FilterProfilesPageViewModel page, Func<string[], bool> until)
            {
                // Renames and deletions reach the list asynchronously, so it waits up to 100 times
                // 50 ms for the expected names.
                for (var i = 0; i < 100 && !until(page.FilterProfiles.Select(c => c.Name).ToArray()); i++)
                {
                    await Task.Delay(50);
                }

                return page.FilterProfiles.Select(c => c.Name).ToArray();
            }

            await level2.NavigateBackCommand.ExecuteAsync();
            var profiles = await ProfilesAsync();
            // Two fixed entries come first, so index 2 is the saved profile.
            Assert.Equal(new[] { "New query", "Last query", "Weaving" }, profiles.FilterProfiles.Select(c => c.Name));
            // The name given to the rename dialog.
            UserDialogs.Answers.Enqueue("Woven");
            profiles.FilterProfiles[2].RenameCommand.Execute(profiles.FilterProfiles[2]);
            Assert.Equal("Woven", (await NamesAsync(profiles, n => n[2] != "Weaving"))[2]);

            // A new query, then the profile loaded: its results again.
            await profiles.FilterProfiles[0].SelectedCommand.ExecuteAsync();
            // A new query leaves no level 1 tile marked.
            Assert.DoesNotContain((await Level1Async(run)).FilterItems, c => c.IsSelected);
            await (await ProfilesAsync()).FilterProfiles[2].SelectedCommand.ExecuteAsync();
            var chart = await run.ShownAsync<ChartPage, ChartPageViewModel>();
            Assert.Single(chart.Charts);

            await chart.NavigateBackCommand.ExecuteAsync();
            // Loading the profile put its chart page over level 2, so two steps back reach level
            // 1.
            await (await run.ShownAsync<Level2FilterOverviewPage, Level2FilterOverviewPageViewModel>()).NavigateBackCommand.ExecuteAsync();
            profiles = await ProfilesAsync();
            // Confirms the deletion question.
            UserDialogs.Answers.Enqueue(true);
            profiles.FilterProfiles[2].DeleteCommand.Execute(profiles.FilterProfiles[2]);
            Assert.Equal(new[] { "New query", "Last query" }, await NamesAsync(profiles, n => n.Length == 2));
        }
    }
}
