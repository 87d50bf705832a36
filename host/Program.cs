// Starts Brirefen Statistics the way a phone platform does: its bootstrapper, new App(bootstrapper), the start.
// Usage: Brirefen.Statistics.Host <data folder> <server url> [accept-licence]
using System;
using System.Linq;
using System.Threading;
using Brirefen.Statistics.Mobile;
using Brirefen.Statistics.Mobile.ViewModels;
using Xamarin.Forms;

namespace Brirefen.Statistics.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With fewer than two arguments the usage line is printed and the exit code is 2; a
            // third argument only matters when it is exactly "accept-licence".
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Brirefen.Statistics.Host <data folder> <server url> [accept-licence]");
                return 2;
            }

            var app = new App(new HostBootstrapper(args[0], new Uri(args[1].TrimEnd('/') + "/")));
            app.SendStart();
            // Passing null accepts the first page that appears, or gives null if none appears in
            // about ten seconds.
            var page = WaitForPage(null);
            Console.WriteLine($"Page shown: {page?.GetType().Name} ({page?.BindingContext?.GetType().Name})");

            if (args.Length > 2 && args[2] == "accept-licence")
            {
                // The user taps the licence page's accept button, the first of its action bar.
                var viewModel = (LicenseAgreementPageViewModel)page.BindingContext;
                // Waits at most 10 seconds for the view model to stop being busy; SpinUntil's
                // result is not checked, so the tap follows either way.
                SpinWait.SpinUntil(() => !viewModel.IsBusy, 10000);
                viewModel.NavigationItems.First().SelectedCommand.Execute(null);
                // The licence page is passed as the previous page, so only a different page ends
                // the wait.
                page = WaitForPage(page);
                Console.WriteLine($"Page shown: {page?.GetType().Name} ({page?.BindingContext?.GetType().Name})");
            }

            // Exit code 1 means no page, or no new page after accepting, appeared within the wait.
            return page == null ? 1 : 0;
        }

        /// <summary>
        /// Polls up to 100 times, 100 ms apart, so about ten seconds; with a NavigationPage as main
        /// page, its current page is the one compared and returned.
        /// </summary>
        private static Page WaitForPage(Page previous)
        {
            for (var i = 0; i < 100; i++)
            {
                var main = Application.Current.MainPage;
                var page = main is NavigationPage navigation ? navigation.CurrentPage : main;
                if (page != null && page != previous)
                {
                    return page;
                }

                Thread.Sleep(100);
            }

            return null;
        }
    }
}
