/*
 * Wraps Prism navigation so that moving forward and going back both run without animation through
 * ThreadHelper.InvokeOnUiThread. Absolute routes are prefixed with the Navigation segment before
 * they are handed to Prism.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Mobile.Helpers;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class NavigationServiceExtensions
    {
        public static async Task NavigateWithoutAnimationAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null)
        {
            // An absolute name such as "/Main" becomes "/Navigation/Main", while relative names
            // and names already starting with "/Navigation" stay as they are.
            if (name.StartsWith("/", StringComparison.Ordinal) && !name.StartsWith("/Navigation", StringComparison.Ordinal))
            {
                name = "/Navigation" + name;
            }
            // The null and false arguments pass no modal setting and turn off animation.
            await ThreadHelper.InvokeOnUiThread(() => navigationService.NavigateAsync(name, parameters, null, false)
                                                                       .ConfigureAwait(false));
        }

        public static async Task GoBackWithoutAnimationAsync(this INavigationService navigationService, INavigationParameters parameters = null)
        {
            await ThreadHelper.InvokeOnUiThread(() => navigationService.GoBackAsync(parameters, null, false)
                                                                       .ConfigureAwait(false));
        }
    }
}
