/*
 * Adds a navigation parameter that is only a key, with a null value.
 */
using Prism.Navigation;

namespace Brirefen.Statistics.Mobile.Extensions
{
    internal static class NavigationParametersExtensions
    {
        internal static void Add(this NavigationParameters parameters, string key)
        {
            parameters.Add(key, null);
        }
    }
}
