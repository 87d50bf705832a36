using System;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Mobile.Services;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Extensional methods for IIconService.
    /// </summary>
    public static class IconServiceExtensions
    {
        /// <summary>
        /// Synchronously get a icon prototype bytes from core by key.
        /// </summary>
        /// <param name="iconService">The instance which is extended by this method.</param>
        /// <param name="key">The icon key.</param>
        /// <returns>Returns an icon of specified key.</returns>
        public static ImageSource GetIcon(this IIconService iconService, string key)
        {
            // Only the service is checked here; key is passed on as given, so a null key is left
            // for GetIconAsync to handle.
            if (iconService == null)
            {
                throw new ArgumentNullException(nameof(iconService));
            }

            return AsyncHelper.RunSync(() => iconService.GetIconAsync(key));
        }
    }
}
