/*
 * End-to-end tests of the results pages, each starting through AppRun at level 1 with seeded data.
 * They cover the chart page with its carousel, unit toggle, tables and selector filters, the chart
 * pop-up with its touch slider, the interactive table's calculations, units and report, and the
 * chart report PDFs. Helpers drive a level 1 tile through level 2's show-results item, find the
 * page on top of the navigation page, poll a condition, check that a chart canvas really painted,
 * and count the pages of the last PDF the platform was asked to show.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.Domain;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.ViewModels.Level2;
using Brirefen.Statistics.Mobile.Views;
using Brirefen.Statistics.Mobile.Views.Level1;
using Brirefen.Statistics.Mobile.Views.Level2;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    [Collection(nameof(AppStarts))]
    public class ResultsTests
    {
        // A Level 1 tile → Level 2 → show results.
        private static async Task<TViewModel> ResultsAsync<TPage, TViewModel>(AppRun run, Level1FilterOverviewPageViewModel level1, string tile)
            where TPage : Page where TViewModel : ViewModelBase
        {
            // With a null tile the first level 1 tile is taken, whatever its text. Otherwise the
            // first tile with that text is taken.
            await level1.FilterItems.First(t => tile == null || t.Text == tile).SelectedCommand.ExecuteAsync();
            var level2 = await run.ShownAsync<Level2FilterOverviewPage, Level2FilterOverviewPageViewModel>();
            // Level 2 has exactly one ShowResult item. The page it opens depends on the view mode,
            // so callers name the page and view model types they expect.
            await level2.NavigationItems.Single(n => n.Type == EActionType.ShowResult).SelectedCommand.ExecuteAsync();
            return await run.ShownAsync<TPage, TViewModel>();
        }

        /// <summary>
        /// Casts the main page to NavigationPage and takes the page on top of its stack.
        /// </summary>
        private static Page Shown(AppRun run) => ((NavigationPage)run.App.MainPage).CurrentPage;

        private static async Task UntilAsync(Func<bool> condition)
        {
            // Checks at most 200 times, 50 ms apart (about ten seconds). It then asserts once
            // more, so a condition that became true on the last check still passes.
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            Assert.True(condition());
        }

        // The shown page's chart canvas has drawn a chart of that kind: many pixels other than the background's.
        private static async Task<SKCanvasView> AssertDrawnAsync(AppRun run, string kind)
        {
            // The shown page must hold exactly one SKCanvasView. Its binding context is a
            // ChartViewModel, and the type name of its chart is compared with kind.
            var canvas = MobileViewsTests.Tree(Shown(run)).OfType<SKCanvasView>().Single();
            Assert.Equal(kind, ((ChartViewModel)canvas.BindingContext).ChartData.Chart.GetType().Name);
            await UntilAsync(() => canvas.LastImage != null); // the canvas paints once the chart data has reached it
            // The top-left pixel of the last painted image is taken as the background. More than
            // 5000 pixels differing from it count as a drawn chart.
            using (var bitmap = SKBitmap.FromImage(canvas.LastImage))
            {
                var background = bitmap.GetPixel(0, 0);
                Assert.True(bitmap.Pixels.Count(p => p != background) > 5000, kind + " not drawn");
            }

            return canvas;
        }

        private static int AssertPdf(AppRun run, int shown)
        {
            // ShownPdfs grows over the whole run, so shown is the expected running total, and only
            // the last file is read.
            Assert.Equal(shown, run.Platform.ShownPdfs.Count);
            // Latin-1 maps each byte to one char, so the binary PDF reads without decoding errors
            // and its text markers can be matched.
            var pdf = File.ReadAllText(run.Platform.ShownPdfs.Last(), Encoding.Latin1);
            Assert.StartsWith("%PDF", pdf);
            // Counts page objects, "/Type /Page" with optional whitespace. The word boundary
            // leaves out "/Pages", the page tree node.
            var pages = Regex.Matches(pdf, @"/Type\s*/Page\b").Count;
            Assert.True(pages > 0, "no pages");
            return pages;
        }

        // The chart page draws the matching statistics (all four kinds of chart), swipes to the next chart,
        // toggles its vertical unit and the tables, and narrows by characteristic and product through the selector pages.
        [Fact]
        public async Task ChartPageDrawsTheMatchingChartsTablesUnitsAndFilters()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(false);
            var page = await ResultsAsync<ChartPage, ChartPageViewModel>(run, level1, "Yarn");
            // The Yarn filter matches two statistics, in this order. The first is drawn as a
            // multiline chart.
            Assert.Equal(new[] { "YRN-001", "YRN-002" }, page.Charts.Select(c => c.StatisticIdentifier));
            await AssertDrawnAsync(run, "MultilineChart");

            // Scrolling right selects the second chart. It becomes active and draws
            // asynchronously, hence the wait.
            MobileViewsTests.Tree(Shown(run)).OfType<Carousel>().Single().ScrollRightCommand.Execute(null);
            var tenacity = page.Charts[1];
            await UntilAsync(() => page.SelectedChart == tenacity && tenacity.IsActive);
            // The image reference is kept, so the check after the toggle can tell that a new image
            // was painted.
            var image = (await AssertDrawnAsync(run, "MultilineChart")).LastImage;
            var unit = tenacity.VerticalChartUnit;
            await tenacity.ToggleVerticalAxisUnitCommand.ExecuteAsync();
            Assert.NotEqual(unit, tenacity.VerticalChartUnit);
            Assert.NotSame(image, (await AssertDrawnAsync(run, "MultilineChart")).LastImage);

            await page.ToggleChartToTableCommand.ExecuteAsync();
            // The table toggle applies to every chart on the page, not only the selected one.
            Assert.All(page.Charts, c => Assert.False(c.ShowChart));
            Assert.NotEmpty(MobileViewsTests.Tree(Shown(run)).OfType<ChartTableView>());
            Assert.NotEmpty(tenacity.ChartTables);
            // YRN-002's 5% line starts at Ne 20: the rows below keep a cell for it, so no value moves under another percentile.
            Assert.All(tenacity.ChartTables.SelectMany(t => t.Rows), r => Assert.Equal(tenacity.ChartTables.First().Header.ColumnsCount, r.ColumnsCount));
            // Toggled back so that charts are shown again for the filter steps that follow.
            await page.ToggleChartToTableCommand.ExecuteAsync();

            await page.Filter.NavigateToCharacteristicSelectorCommand.ExecuteAsync();
            var characteristics = await run.ShownAsync<GenericListMultiSelectorPage, GenericListMultiSelectorPageViewModel>();
            // Setting SelectedItem and then running SelectedItemChangedCommand does what a tap
            // does. Apply returns to a new chart page view model, so page is fetched again.
            characteristics.SelectedItem = characteristics.Items.Single(i => i.Name == "Tenacity");
            await characteristics.SelectedItemChangedCommand.ExecuteAsync();
            await characteristics.ApplyCommand.ExecuteAsync();
            page = await run.ShownAsync<ChartPage, ChartPageViewModel>();
            // With only Tenacity checked, just YRN-002 is left.
            Assert.Equal(new[] { "YRN-002" }, page.Charts.Select(c => c.StatisticIdentifier));

            await page.Filter.NavigateToBrirefenProductSelectorCommand.ExecuteAsync();
            var products = await run.ShownAsync<GenericListSelectorPage, GenericListSelectorPageViewModel>();
            // The product selector returns on the selection alone, with no apply step. The chosen
            // product keeps only YRN-001.
            products.SelectedItem = products.Items.Single(i => (string)i.Dto == "EvennessTester");
            await products.SelectedItemChangedCommand.ExecuteAsync();
            page = await run.ShownAsync<ChartPage, ChartPageViewModel>();
            Assert.Equal(new[] { "YRN-001" }, page.Charts.Select(c => c.StatisticIdentifier));

            // NewQuery goes back to level 1, where the Sliver tile leads to a chart of another
            // kind.
            await page.NavigationItems.Single(n => n.Type == EActionType.NewQuery).SelectedCommand.ExecuteAsync();
            level1 = await run.ShownAsync<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>();
            await ResultsAsync<ChartPage, ChartPageViewModel>(run, level1, "Sliver");
            await AssertDrawnAsync(run, "MultiCandlestickChart");

            // The processing view mode returns to level 1. There, with no tile named, the first
            // tile is taken and its results draw a multi-polyline chart.
            await ((ChartPageViewModel)Shown(run).BindingContext).SetViewModeProcessingCommand.ExecuteAsync();
            level1 = await run.ShownAsync<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>();
            await ResultsAsync<ChartPage, ChartPageViewModel>(run, level1, null);
            await AssertDrawnAsync(run, "MultiPolylineChart");
        }

        // A chart opens in the pop-up; a finger moved over it shows the slider's intersection points; close
        // goes back to the chart page.
        [Fact]
        public async Task ChartPopUpShowsSliderDataAndClosesBack()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(false);
            var page = await ResultsAsync<ChartPage, ChartPageViewModel>(run, level1, "Yarn");
            // SelectedChart is still the first chart here, so the pop-up shows YRN-001.
            await page.SelectedChart.ShowPopUpCommand.ExecuteAsync();
            var popUp = await run.ShownAsync<ChartPopUpPage, ChartPopUpPageViewModel>();
            Assert.Equal("YRN-001", popUp.Chart.StatisticIdentifier);
            var canvas = await AssertDrawnAsync(run, "MultilineChart");
            // Intersection points show as Entry views whose parent view is visible and bound.
            // Before any touch, none qualify.
            bool PointsShown() => MobileViewsTests.Tree(Shown(run)).OfType<Entry>().Any(e => ((View)e.Parent).IsVisible && e.Parent.BindingContext != null);
            Assert.False(PointsShown());

            // The centre is computed from CanvasSize, so the touch falls in the middle of the
            // drawing whatever the canvas size.
            var middle = new SKPoint(canvas.CanvasSize.Width / 2, canvas.CanvasSize.Height / 2);
            // A press followed by a move is the gesture that shows the slider's points. The
            // assertion runs right after the move, with no wait.
            canvas.SendTouch(new SKTouchEventArgs(SKTouchAction.Pressed, middle));
            canvas.SendTouch(new SKTouchEventArgs(SKTouchAction.Moved, middle));
            Assert.True(PointsShown());

            await popUp.CloseCommand.ExecuteAsync();
            // Closing must return to the chart page underneath.
            await run.ShownAsync<ChartPage, ChartPageViewModel>();
        }

        // A count out of its range is flagged; a count and a USP
        // give every characteristic's value, an own value gives its USP; units of a characteristic and of the count
        // change (the count converted); the report is shown as a PDF; a characteristic opens its chart.
        [Fact]
        public async Task InteractiveTableCalculatesUspsChangesUnitsPrintsAndOpensCharts()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(false);
            await level1.SetViewModeInteractiveTableCommand.ExecuteAsync();
            level1 = await run.ShownAsync<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>();
            var page = await ResultsAsync<InteractiveTablePage, InteractiveTablePageViewModel>(run, level1, "Yarn");
            var table = page.InteractiveTableData;
            // Group 0 must hold exactly one characteristic, cvm, and group 1 exactly one,
            // tenacity. Single fails if the seeded table differs.
            var cvm = table.Groups[0].Characteristics.Single();
            var tenacity = table.Groups[1].Characteristics.Single();

            // Each entry is calculated before the next is typed (the table takes no entry while it calculates).
            var service = run.Resolve<IInteractiveTableService>();
            async Task EnterAsync(Action entry)
            {
                entry();
                // Without the pause, IsCalculating could still be false from before the entry, and
                // the wait would end at once.
                await Task.Delay(300);
                await UntilAsync(() => !service.IsCalculating);
            }

            // A count of 5 is outside the count range. 30 and a USP of 50 are in range and fill in
            // every characteristic's value.
            await EnterAsync(() => table.Count = 5);
            Assert.False(table.IsCountRangeValid);
            await EnterAsync(() => table.Count = 30);
            await EnterAsync(() => table.Usp = 50);
            Assert.True(table.IsCountRangeValid && table.IsUspRangeValid && cvm.Value != null && tenacity.Value != null);
            // Raising cvm's own value by 0.5 recalculates its USP above 50. Tenacity, left
            // untouched, keeps 50.
            await EnterAsync(() => cvm.Value = cvm.Value + 0.5);
            Assert.True(cvm.Usp.Value > 50);
            Assert.Equal(50, tenacity.Usp.Value);

            var unit = tenacity.Unit;
            // ToggleUnit changes this characteristic's unit only. The count's unit is changed
            // through the selector page below.
            await tenacity.ToggleUnitCommand.ExecuteAsync();
            Assert.NotEqual(unit, tenacity.Unit);
            await table.ChangeUnitCommand.ExecuteAsync();
            var units = await run.ShownAsync<GenericListSelectorPage, GenericListSelectorPageViewModel>();
            units.SelectedItem = units.Items.Single(i => (string)i.Dto == "Nm");
            await units.SelectedItemChangedCommand.ExecuteAsync();
            await run.ShownAsync<InteractiveTablePage, InteractiveTablePageViewModel>();
            Assert.Equal("Nm", table.Unit.OriginalText);
            // The count of 30 is converted into the new unit and must equal 50.8 in Nm, to one
            // decimal place.
            Assert.Equal(50.8, table.Data.Count.Value, 1);

            await page.ShowReportCommand.ExecuteAsync();
            // The report is the first PDF shown in this run.
            AssertPdf(run, 1);

            // A characteristic opens its statistic's chart in the pop-up, and for cvm that is
            // YRN-001.
            await cvm.NavigateToChartCommand.ExecuteAsync();
            var popUp = await run.ShownAsync<ChartPopUpPage, ChartPopUpPageViewModel>();
            Assert.Equal("YRN-001", popUp.Chart.StatisticIdentifier);
        }

        // The chart page's report, of its charts (a page for each, the charts not yet shown too) and of its
        // tables, is shown by the PDF viewer.
        [Fact]
        public async Task ChartReportsOfChartsAndTablesAreShownAsPdfs()
        {
            var (run, level1) = await AppRun.StartAtLevel1Async(false);
            var page = await ResultsAsync<ChartPage, ChartPageViewModel>(run, level1, "Yarn");
            // The second chart has not been shown, so it has no data yet. The report still gives
            // it a page, so the page count equals the number of charts.
            Assert.Null(page.Charts[1].ChartData);
            await page.ShowReportCommand.ExecuteAsync();
            Assert.Equal(page.Charts.Count, AssertPdf(run, 1));
            // With tables shown, the report is built from the tables. It is the second PDF shown,
            // and only that it is a PDF with pages is checked.
            await page.ToggleChartToTableCommand.ExecuteAsync();
            await page.ShowReportCommand.ExecuteAsync();
            AssertPdf(run, 2);
        }
    }
}
