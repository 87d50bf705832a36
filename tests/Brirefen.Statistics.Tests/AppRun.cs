using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Brirefen.Statistics.Host;
using Brirefen.Statistics.Mobile;
using Brirefen.Statistics.Mobile.ViewModels;
using Brirefen.Statistics.Mobile.ViewModels.Level1;
using Brirefen.Statistics.Mobile.Views;
using Brirefen.Statistics.Mobile.Views.Level1;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    /// <summary>
    /// One run of the app for a test, started as host/ starts it (its bootstrapper, new App, the start) on a fresh
    /// data folder, against the server stand-in run in this process on 127.0.0.1.
    /// </summary>
    public sealed class AppRun
    {
        /// <summary>
        /// Lazy&lt;T&gt; starts the server once per test process, on first use, and every run
        /// shares it; the default Lazy mode lets only one thread run StartServer.
        /// </summary>
        private static readonly Lazy<Uri> Server = new Lazy<Uri>(StartServer);

        private AppRun(string folder)
        {
            Folder = folder;
            // The bootstrapper must exist before App, which takes it; SendStart then runs the
            // app's start as the platform host would.
            Platform = new HostBootstrapper(folder, Server.Value);
            App = new App(Platform);
            App.SendStart();
        }

        public string Folder { get; }

        public HostBootstrapper Platform { get; }

        public App App { get; }

        /// <summary>Starts the app on a fresh data folder, or again on the folder of an earlier run.</summary>
        public static AppRun Start(AppRun earlier = null) =>
            new AppRun(earlier?.Folder ?? Directory.CreateTempSubdirectory().FullName);

        /// <summary>Starts the app on a fresh folder and goes licence → Login → sign in → Loading → Level 1 through the
        /// app's own commands; the question on Loading whether to download the newer statistics gets the answer given.</summary>
        public static async Task<(AppRun Run, Level1FilterOverviewPageViewModel Level1)> StartAtLevel1Async(bool updateStatistics)
        {
            // Answers left by an earlier run would otherwise answer this run's question.
            UserDialogs.Answers.Clear();
            var run = Start();
            var licence = await run.ShownAsync<LicenseAgreementPage, LicenseAgreementPageViewModel>();
            await licence.NavigationItems.First().SelectedCommand.ExecuteAsync();
            var login = await run.ShownAsync<LoginPage, LoginPageViewModel>();
            // Queued before the sign-in because the sign-in leads to Loading, which asks the
            // question straight away.
            UserDialogs.Answers.Enqueue(updateStatistics);
            await login.LoginCommand.ExecuteAsync();
            return (run, await run.ShownAsync<Level1FilterOverviewPage, Level1FilterOverviewPageViewModel>());
        }

        public T Resolve<T>() => App.Container.Resolve<T>();

        /// <summary>Taps the view of the shown page, visible with all its ancestors, whose tap runs <paramref name="command"/>,
        /// and waits until the command has run (an AsyncCommand tells its start and its end through CanExecuteChanged).</summary>
        public async Task TapAsync(ICommand command)
        {
            var main = App.MainPage;
            // Single throws unless exactly one visible view binds the command, so a hidden twin of
            // a button is skipped rather than tapped.
            var view = MobileViewsTests.Tree(main is NavigationPage navigation ? navigation.CurrentPage : main).OfType<View>()
                .Single(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == command) && IsVisible(v));
            var changes = 0;
            // Continuations run asynchronously so the test doesn't resume inside the command's
            // CanExecuteChanged raise.
            var ran = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler changed = (sender, e) =>
            {
                // The first change marks the start of the command and the second its end; the
                // events may come from another thread.
                if (Interlocked.Increment(ref changes) == 2)
                {
                    ran.TrySetResult(true);
                }
            };
            command.CanExecuteChanged += changed;
            view.GestureRecognizers.OfType<TapGestureRecognizer>().Single(t => t.Command == command).SendTapped(view);
            // Fails after 20 s instead of hanging when the command never finishes.
            Assert.Same(ran.Task, await Task.WhenAny(ran.Task, Task.Delay(20000)));
            command.CanExecuteChanged -= changed;
        }

        /// <summary>
        /// An element counts as visible only if it and every VisualElement up to the root are
        /// visible; elements that aren't VisualElements don't hide anything.
        /// </summary>
        private static bool IsVisible(Element element) =>
            element == null || (!(element is VisualElement visual) || visual.IsVisible) && IsVisible(element.Parent);

        /// <summary>The page shown, once it is a <typeparamref name="TPage"/> whose view model has loaded.</summary>
        public async Task<TViewModel> ShownAsync<TPage, TViewModel>() where TPage : Page where TViewModel : ViewModelBase
        {
            // 400 polls 50 ms apart give the page about 20 s to appear.
            for (var i = 0; i < 400; i++)
            {
                var main = App.MainPage;
                var page = main is NavigationPage navigation ? navigation.CurrentPage : main;
                // A page can be shown before its view model has loaded or while it is still busy,
                // and commands run then may not act.
                if (page is TPage && page.BindingContext is TViewModel viewModel && viewModel.IsLoaded && !viewModel.IsBusy)
                {
                    return viewModel;
                }

                await Task.Delay(50);
            }

            var shown = App.MainPage is NavigationPage n ? n.CurrentPage : App.MainPage;
            throw new Xunit.Sdk.XunitException($"{typeof(TPage).Name} is not shown; shown: {shown?.GetType().Name}");
        }

        // The server stand-in's own entry point, in this process, on a free port of 127.0.0.1.
        private static Uri StartServer()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so that the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
            listener.Stop();
            var entryPoint = Assembly.Load("Brirefen.Statistics.Stubs.ApiServer").EntryPoint;
            // The entry point blocks while it serves, so it runs on a background thread that
            // doesn't keep the test process alive.
            new Thread(() => entryPoint.Invoke(null, new object[] { new[] { "--urls", url.ToString() } })) { IsBackground = true }.Start();
            using (var client = new HttpClient())
            {
                // 100 tries 100 ms apart give about 10 s. Only HttpRequestException (nothing
                // listening yet) is retried, so any HTTP status counts as started.
                for (var i = 0; i < 100; i++)
                {
                    try
                    {
                        client.GetAsync(new Uri(url, "statistics/api/v1/lastupdates")).GetAwaiter().GetResult();
                        return url;
                    }
                    catch (HttpRequestException)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            throw new InvalidOperationException("The server stand-in did not start.");
        }
    }
}
