// Stand-in for Prism.Forms' Prism.Navigation (no registry serves Prism): navigation by Prism's URIs over the
// Xamarin.Forms stand-in. "/A/B" replaces the application's main page (a registered NavigationPage A holds B and any
// further segments), "B" pushes on the NavigationPage of the current page, GoBackAsync pops. The page left gets
// OnNavigatedFrom, each page shown OnNavigatedTo (page and view model, if INavigatedAware), with the parameters and the
// navigation mode. Failures come back in the INavigationResult, they are not thrown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public enum NavigationMode
    {
        /// <summary>
        /// Only Back and New exist here; Prism also has Forward and Refresh.
        /// </summary>
        Back,
        New,
    }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>The value of <paramref name="key"/>, null if there is none.</summary>
        object this[string key] { get; }
    }

    public class NavigationParameters : INavigationParameters
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal NavigationMode? Mode { get; set; }

        public object this[string key] => values.TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// A repeated key throws here, since a dictionary holds the values; Prism's parameters keep
        /// every entry and the indexer gives the first match.
        /// </summary>
        public void Add(string key, object value) => values.Add(key, value);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class INavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters) => ((NavigationParameters)parameters).Mode.Value;
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    /// <summary>Navigates from its page (or, with none, from the page shown); there is no modal stack and no animation.</summary>
    public class PageNavigationService : INavigationService
    {
        private readonly IContainerProvider container;

        public PageNavigationService(IContainerProvider container)
        {
            this.container = container;
        }

        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return Run(() =>
            {
                // Segments are taken as plain page names: a query in a segment, as Prism parses in
                // "A?id=1", is not split off here, so such a name is not found.
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                var left = ShownPage();
                List<Page> shown;
                if (name.StartsWith("/", StringComparison.Ordinal))
                {
                    var rootType = PageType(segments[0]);
                    Page root;
                    if (segments.Length == 1)
                    {
                        root = CreatePage(rootType);
                        shown = new List<Page> { root };
                    }
                    else if (typeof(NavigationPage).IsAssignableFrom(rootType))
                    {
                        shown = segments.Skip(1).Select(s => CreatePage(PageType(s))).ToList();
                        var navigationPage = (NavigationPage)CreatePage(rootType, new DependencyOverride(typeof(Page), shown[0]));
                        shown.Skip(1).ToList().ForEach(p => navigationPage.PushAsync(p));
                        root = navigationPage;
                    }
                    else
                    {
                        throw new NotSupportedException($"'{segments[0]}' is no NavigationPage to hold '{segments[1]}' (no modal navigation)");
                    }

                    Application.Current.MainPage = root;
                }
                else
                {
                    // Prism pushes modally from a page outside a NavigationPage; here that case
                    // fails.
                    var navigationPage = (Page ?? left)?.Parent as NavigationPage
                        ?? throw new InvalidOperationException($"No NavigationPage to push '{name}' on (no modal navigation)");
                    shown = segments.Select(s => CreatePage(PageType(s))).ToList();
                    shown.ForEach(p => navigationPage.PushAsync(p));
                }

                var navigationParameters = Copy(parameters, NavigationMode.New);
                Notify(left, aware => aware.OnNavigatedFrom(navigationParameters));
                // Only INavigatedAware is notified; Prism also calls OnNavigatingTo on
                // INavigatingAware pages and view models before they appear.
                shown.ForEach(p => Notify(p, aware => aware.OnNavigatedTo(navigationParameters)));
            });
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return Run(() =>
            {
                var navigationPage = (Page ?? ShownPage())?.Parent as NavigationPage;
                var left = navigationPage?.PopAsync().Result ?? throw new InvalidOperationException("There is no page to go back to");
                var navigationParameters = Copy(parameters, NavigationMode.Back);
                Notify(left, aware => aware.OnNavigatedFrom(navigationParameters));
                Notify(navigationPage.CurrentPage, aware => aware.OnNavigatedTo(navigationParameters));
            });
        }

        private static Task<INavigationResult> Run(Action navigation)
        {
            try
            {
                navigation();
                return Task.FromResult<INavigationResult>(new NavigationResult(null));
            }
            catch (Exception e)
            {
                return Task.FromResult<INavigationResult>(new NavigationResult(e));
            }
        }

        private static Page ShownPage()
        {
            var mainPage = Application.Current?.MainPage;
            return mainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : mainPage;
        }

        private static NavigationParameters Copy(INavigationParameters parameters, NavigationMode mode)
        {
            var copy = new NavigationParameters { Mode = mode };
            foreach (var pair in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
            {
                copy.Add(pair.Key, pair.Value);
            }

            return copy;
        }

        private static void Notify(Page page, Action<INavigatedAware> action)
        {
            if (page is INavigatedAware awarePage)
            {
                action(awarePage);
            }

            if (page?.BindingContext is INavigatedAware awareViewModel && !ReferenceEquals(awareViewModel, page))
            {
                action(awareViewModel);
            }
        }

        private Type PageType(string name)
        {
            return container.GetContainer().Registrations.FirstOrDefault(r => r.RegisteredType == typeof(object) && r.Name == name)?.MappedToType
                ?? throw new KeyNotFoundException($"No page is registered for navigation as '{name}'");
        }

        private Page CreatePage(Type type, params ResolverOverride[] overrides) => (Page)container.GetContainer().Resolve(type, overrides);

        private sealed class NavigationResult : INavigationResult
        {
            public NavigationResult(Exception exception)
            {
                Exception = exception;
            }

            public bool Success => Exception == null;

            public Exception Exception { get; }
        }
    }
}
