/*
 * Runs the Xamarin Forms app headless on a TestPlatform and drives its view models as a user
 * would, waiting for each page's view model to report it has loaded. Most tests share one start
 * path: licence page, initialization, sign-in, repositories, then level 1 and the "Yarn" filter to
 * reach level 2. From there they show results as a chart or interactive table, apply a blend
 * filter, or draw a chart onto a Skia canvas. The Collection attribute puts these tests in one
 * xUnit collection, so they run one at a time rather than in parallel with each other. One test
 * checks the numeric entry behaviour alone on a bare Entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Configuration;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Mobile;
using Brirefen.Statistics.Mobile.Behaviors;
using Brirefen.Statistics.Mobile.Domain;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.ViewModels.Level2;
using Prism.Navigation;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    [Collection(nameof(AppStarts))]
    public class MobileLogicTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test and calls Dispose afterwards, so each test gets
        /// its own platform.
        /// </summary>
        private readonly TestPlatform platform = new TestPlatform();

        public void Dispose() => platform.Dispose();

        // The view model of the page shown, once it has loaded.
        private static async Task<T> ShownAsync<T>(App app) where T : ViewModelBase
        {
            // Polls every 50 ms up to 600 times, about 30 seconds, before giving up.
            for (var i = 0; i < 600; i++)
            {
                // A MainPage that is not a NavigationPage makes the cast null and the check fail,
                // so polling continues.
                if ((app.MainPage as NavigationPage)?.CurrentPage.BindingContext is T viewModel && viewModel.IsLoaded)
                {
                    return viewModel;
                }

                await Task.Delay(50);
            }

            throw new TimeoutException(typeof(T).Name + " is not shown");
        }

        // The app starts (seed, licence page); the sign-in and the Loading page's repositories; level 1, "Yarn" chosen
        // there: level 2.
        private async Task<(App App, Level2FilterOverviewPageViewModel Level2)> StartAtLevel2Async()
        {
            // The app shows the licence page first, so that is awaited before the services are
            // used.
            var app = new App(new TestBootstrapper(platform));
            await ShownAsync<LicenseAgreementPageViewModel>(app);
            await app.Container.Resolve<IInitializer>().InitializeAsync();
            await app.Container.Resolve<IUserSessionService>().SignUpOrInAsync();
            await app.Container.Resolve<IMobileCore>().InitializeRepositoriesAsync();
            // The leading "/" makes the navigation absolute, starting a new stack at level 1.
            await app.Container.Resolve<INavigationService>().NavigateAsync("/Navigation/Level1FilterOverview");

            var level1 = await ShownAsync<Level1FilterOverviewPageViewModel>(app);
            // Choosing "Yarn" opens level 2 for that material.
            await level1.FilterItems.Single(c => c.Key == "Yarn").SelectedCommand.ExecuteAsync();
            return (app, await ShownAsync<Level2FilterOverviewPageViewModel>(app));
        }

        /// <summary>
        /// Runs the command of the only ShowResult navigation item; which results page opens
        /// depends on the current view mode.
        /// </summary>
        private static Task ShowResultsAsync(Level2FilterOverviewPageViewModel level2) =>
            level2.NavigationItems.Single(c => c.Type == EActionType.ShowResult).SelectedCommand.ExecuteAsync();

        [Fact]
        public async Task ShowResultsGoesToThePageOfTheCurrentViewMode()
        {
            var (app, level2) = await StartAtLevel2Async();
            await ShowResultsAsync(level2);
            var chartPage = await ShownAsync<ChartPageViewModel>(app);
            Assert.NotEmpty(chartPage.Charts);

            // The view mode menu: the interactive table, from level 1 again.
            await chartPage.SetViewModeInteractiveTableCommand.ExecuteAsync();
            // Changing the view mode returns to level 1, so Yarn must be chosen again.
            var level1 = await ShownAsync<Level1FilterOverviewPageViewModel>(app);
            await level1.FilterItems.Single(c => c.Key == "Yarn").SelectedCommand.ExecuteAsync();
            await ShowResultsAsync(await ShownAsync<Level2FilterOverviewPageViewModel>(app));
            await ShownAsync<InteractiveTablePageViewModel>(app);
        }

        [Fact]
        public async Task BlendRatioOutsideItsBoundsIsRefused()
        {
            // A blend of two partners is filtered (as "add blend" leaves it); level 2 again.
            var (app, level2) = await StartAtLevel2Async();
            // Two items with fresh ids give a blend of two partners.
            var blendOfTwo = new MaterialBlendFilter { MaterialBlends = { new MaterialBlendFilterItem { Id = Guid.NewGuid() }, new MaterialBlendFilterItem { Id = Guid.NewGuid() } } };
            await app.Container.Resolve<IFilterService>().SetMaterialBlendFilterAsync(EFilterType.RawMaterialBlendRatio, blendOfTwo);
            // Going back and choosing Yarn again rebuilds level 2 with the blend filter set.
            await level2.NavigateBackCommand.ExecuteAsync();
            await (await ShownAsync<Level1FilterOverviewPageViewModel>(app)).FilterItems.Single(c => c.Key == "Yarn").SelectedCommand.ExecuteAsync();
            level2 = await ShownAsync<Level2FilterOverviewPageViewModel>(app);

            // The seed's only blend of two has its partners at 35 % and 65 %: a partner takes 35 to 65 %.
            var blends = level2.FilterControlViewModels.OfType<BlendFilterControlViewModel>().Single().Blends;
            Assert.Equal(new[] { "35-65", "35-65" }, blends.Select(c => $"{c.MinBlendRatio}-{c.MaxBlendRatio}"));

            // 70 lies above the 65 maximum.
            blends[0].BlendRatio = 70;
            Assert.True(blends[0].BlendRatioValidator.IsInvalid);
            // The second partner was never set, so its ratio stays null.
            Assert.Null(blends[1].BlendRatio);
        }

        // A number is typed digit by digit up to a bound above 9 or below 0; a digit past the bound is undone.
        [Theory]
        [InlineData(10, 99, "123", "12")]
        [InlineData(-50, 0, "-500", "-50")]
        public void NumberIsTypedDigitByDigitWithinItsBounds(int minValue, int maxValue, string typed, string shown)
        {
            var entry = new Entry();
            entry.Behaviors.Add(new IsNumericBehavior { MinValue = minValue, MaxValue = maxValue, EmptyAllowed = true });
            foreach (var key in typed)
            {
                // Appending one character at a time makes the behaviour judge each keystroke. For
                // 10 to 99: "1" stays as a possible prefix, "12" is in range, and "123" exceeds
                // 99, so it is undone. For -50 to 0: "-", "-5" and "-50" pass, and "-500" is below
                // -50, so it is undone.
                entry.Text += key;
            }

            Assert.Equal(shown, entry.Text);
        }

        [Fact]
        public async Task ChartViewModelDrawsItsChartOntoACanvas()
        {
            var (app, level2) = await StartAtLevel2Async();
            await ShowResultsAsync(level2);
            var chart = (await ShownAsync<ChartPageViewModel>(app)).Charts.First(c => c.ChartData != null);

            // The 800 by 600 surface matches the size passed to DrawChart.
            using (var surface = SKSurface.Create(new SKImageInfo(800, 600)))
            {
                chart.DrawChart(800, 600, surface.Canvas);
                using (var pixels = surface.Snapshot().PeekPixels())
                {
                    // Counts pixels with any alpha, meaning pixels the chart painted.
                    var drawn = Enumerable.Range(0, 600).Sum(y => Enumerable.Range(0, 800).Count(x => pixels.GetPixelColor(x, y).Alpha > 0));
                    // At least 1% of pixels (4800) must be painted, but not all 480000.
                    Assert.InRange(drawn, 800 * 600 / 100, 800 * 600 - 1);
                }
            }
        }
    }
}
