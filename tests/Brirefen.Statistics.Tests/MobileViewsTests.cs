/*
 * Smoke test that opens every page route registered in the app's Unity container. For each page it
 * checks that the page is the registered type, is bound to the view model named after it, finishes
 * loading and shows content. The AppStarts definition turns off parallel runs for every class that
 * joins the collection. Tree flattens an element's visual descendants, and ShownAsync uses it to
 * check item grids and list cells. The test signs in and passes navigation parameters to the pages
 * that need them, then opens the remaining routes without any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Mobile;
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.Views;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Unity;
using Xamarin.Forms;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    // An app is a static singleton (Application.Current, the view model locator): no other test may start one meanwhile.
    [CollectionDefinition(nameof(AppStarts), DisableParallelization = true)]
    public class AppStarts
    {
    }

    [Collection(nameof(AppStarts))]
    public class MobileViewsTests : IDisposable
    {
        private readonly TestPlatform platform = new TestPlatform();

        public void Dispose() => platform.Dispose();

        // The views below an element: layouts' children, contents, a page's template and content, a cell's view.
        internal static IEnumerable<Element> Tree(Element element)
        {
            // Only the listed container kinds are descended into. Any other element counts as a
            // leaf.
            var children = element is Layout<View> layout ? layout.Children.Cast<Element>()
                : element is ContentView contentView ? new[] { contentView.Content }
                : element is ScrollView scrollView ? new[] { scrollView.Content }
                : element is ContentPage page ? page.LogicalChildren
                : element is ViewCell cell ? new[] { cell.View }
                : Enumerable.Empty<Element>();
            // Null children, such as an empty ContentView's content, are dropped before recursing.
            // The result lists the element itself first, then its descendants depth first.
            return new[] { element }.Concat(children.Where(c => c != null).SelectMany(Tree));
        }

        // The page shown (in the Navigation page) is the route's, built from its XAML, with its view model bound and
        // loaded; its item layouts show a view for each item, its lists' cells are built from their templates for their items.
        private static async Task<ViewModelBase> ShownAsync(App app, IContainerRegistration route)
        {
            // Fails unless the main page is a CustomNavigationPage. The page on top of its stack
            // is the one checked.
            var page = Assert.IsType<CustomNavigationPage>(app.MainPage).CurrentPage;
            // MappedToType is the page type the route was registered with. IsType requires exactly
            // that type, so a subclass would fail.
            Assert.IsType(route.MappedToType, page);
            var viewModel = Assert.IsAssignableFrom<ViewModelBase>(page.BindingContext);
            // The view model name must be the page type's name plus "ViewModel", e.g. SettingsPage
            // gets SettingsPageViewModel.
            Assert.Equal(route.MappedToType.Name + "ViewModel", viewModel.GetType().Name);
            // Waits up to 200 times 50 ms, ten seconds, for IsLoaded, then asserts it with the
            // route's name in the message.
            for (var i = 0; i < 200 && !viewModel.IsLoaded; i++)
            {
                await Task.Delay(50);
            }

            Assert.True(viewModel.IsLoaded, route.Name + " has not loaded");
            var views = Tree(page).ToList();
            // More than three elements means at least three views below the page itself.
            Assert.True(views.Count > 3, route.Name + " shows nothing");
            foreach (var layout in views.OfType<ItemsGrid>().Where(l => l.ItemsSource != null))
            {
                // An ItemsGrid with an ItemsSource must have created exactly one child view per
                // item.
                Assert.True(layout.ItemsSource.Cast<object>().Count() == layout.Children.Count, route.Name + ": a view for each item");
            }

            foreach (var list in views.OfType<ListView>())
            {
                foreach (var item in list.ItemsSource)
                {
                    // Each item gets a cell built from the list's template and bound to that item.
                    // The cell must contain at least one Label. The cast assumes every template
                    // produces a Cell.
                    var cell = (Cell)list.ItemTemplate.CreateContent();
                    cell.BindingContext = item;
                    Assert.NotEmpty(Tree(cell).OfType<Label>());
                }
            }

            return viewModel;
        }

        [Fact]
        public async Task EveryRouteOpensItsPageFromItsXamlWithItsViewModel()
        {
            var app = new App(new TestBootstrapper(platform));
            // Raises the application's start, which puts the licence page up before any
            // navigation.
            app.SendStart();
            var navigation = app.Container.Resolve<INavigationService>();
            // Page routes are the registrations of type object whose mapped type is a Page, keyed
            // by registration name. There must be 19 of them.
            var routes = app.Container.GetContainer().Registrations
                .Where(r => r.RegisteredType == typeof(object) && typeof(Page).IsAssignableFrom(r.MappedToType)).ToDictionary(r => r.Name);
            Assert.Equal(19, routes.Count);
            // "Navigation" is the page wrapping every route, so it counts as opened from the start
            // and is never opened on its own.
            var opened = new HashSet<string> { "Navigation" };

            async Task<ViewModelBase> OpenAsync(string name, INavigationParameters parameters = null)
            {
                // Navigates absolutely under Navigation. A failed result fails the test with its
                // exception text.
                var result = await navigation.NavigateAsync("/Navigation/" + name, parameters);
                Assert.True(result.Success, name + ": " + result.Exception);
                opened.Add(name);
                return await ShownAsync(app, routes[name]);
            }

            // The app starts at the licence; signed in (as the Login page's command does it), the data loads (offline: the
            // servers' URLs lead nowhere), level 1 leads to level 2.
            await ShownAsync(app, routes["LicenseAgreementPage"]);
            // The licence page comes from the start itself, not from OpenAsync, so it is marked by
            // hand. The same goes for level 2 below, which is reached through a tile.
            opened.Add("LicenseAgreementPage");
            var settings = app.Container.Resolve<IApplicationSettings>();
            await settings.SetServicesApiUrlAsync("http://127.0.0.1:9/");
            await settings.SetStatisticsApiUrlAsync("http://127.0.0.1:9/");
            await OpenAsync("Login");
            // Signs in through the session service once Login is shown, so the Loading page finds
            // a signed-in user.
            await app.Container.Resolve<IUserSessionService>().SignUpOrInAsync();
            await OpenAsync("Loading");
            var level1 = (Level1FilterOverviewPageViewModel)await OpenAsync("Level1FilterOverview");
            await level1.FilterItems.First().SelectedCommand.ExecuteAsync();
            await ShownAsync(app, routes["Level2FilterOverview"]);
            opened.Add("Level2FilterOverview");

            var statistic = (await app.Container.Resolve<IStatisticsRepository>().GetAllStatisticHeadersAsync()).First();
            // The chart pop-up needs a statistic, taken from the first stored header once the data
            // has loaded.
            await OpenAsync("ChartPopUp", ChartPopUpNavigationParameters.GetParameters(statistic.Identification, true, null));
            var units = new[] { new GenericListItemViewModel { Id = "tex", Name = "tex", IsSelected = true } };
            // The selector pages need a list passed in: one selected unit for the single selector
            // and one checked characteristic for the multi selector.
            await OpenAsync("GenericListSelectorPage", "Units".ToNavigationParameter(units));
            var characteristics = new[] { new GenericListCheckableItemViewModel { Id = "a", Name = "A", IsSelected = true } };
            await OpenAsync("GenericListMultiSelectorPage", "Characteristics".ToNavigationParameter(true, characteristics));
            // ToList copies the remaining names first. Except reads opened lazily, and OpenAsync
            // adds to opened inside the loop.
            foreach (var name in routes.Keys.Except(opened).ToList())
            {
                await OpenAsync(name);
            }

            // Sorted, both sequences must match, so every route has been opened and nothing else
            // has.
            Assert.Equal(routes.Keys.OrderBy(n => n), opened.OrderBy(n => n));
        }
    }
}
