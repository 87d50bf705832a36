using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>
    /// Shows the local web document Uri (a start file) through the platform's web view, which highlights SearchText and
    /// reports its failures to the handler given to RegisterException.
    /// </summary>
    public class CustomWebView : View
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            nameof(Uri), typeof(string), typeof(CustomWebView));

        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(
            nameof(SearchText), typeof(string), typeof(CustomWebView));

        private Action<Exception> exceptionHandler;

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        /// <summary>
        /// Only one handler is kept, and a later call replaces it; with none registered,
        /// SendException does nothing.
        /// </summary>
        public void RegisterException(Action<Exception> handler)
        {
            exceptionHandler = handler;
        }

        /// <summary>Asks the platform's web view to find the next match of <paramref name="searchText"/>.</summary>
        public Task UpdateSearchText(string searchText)
        {
            // Setting an equal value raises no property change, so it is raised by hand to let the
            // platform view see a repeated search too.
            if (SearchText == searchText)
            {
                OnPropertyChanged(nameof(SearchText));
            }
            else
            {
                SearchText = searchText;
            }

            // Nothing here waits for the search; it runs when the platform view handles the
            // property change.
            return Task.CompletedTask;
        }

        /// <summary>What the platform's web view does when showing or searching the document fails.</summary>
        public void SendException(Exception exception)
        {
            exceptionHandler?.Invoke(exception);
        }
    }
}
