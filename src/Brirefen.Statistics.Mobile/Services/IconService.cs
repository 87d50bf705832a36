using System.Collections.Concurrent;
using System.Threading.Tasks;

using JetBrains.Annotations;

using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brirefen.Statistics.Mobile.Services
{
    /// <summary>
    /// Caches one ImageSource per key. Application icons take precedence over data store icons,
    /// both on lookup and when the cache is refreshed.
    /// </summary>
    public class IconService : IIconService
    {
        /// <summary>
        /// The <see cref="IIconProvider"/>.
        /// </summary>
        private readonly IIconProvider iconProvider;

        /// <summary>
        /// The image cache.
        /// </summary>
        private readonly ConcurrentDictionary<string, ImageSource> iconCache = new ConcurrentDictionary<string, ImageSource>();

        /// <summary>
        /// Initializes a new instance of the <see cref="IconService"/> class.
        /// </summary>
        /// <param name="iconProvider">
        /// The <see cref="IIconProvider"/>
        /// </param>
        public IconService(IIconProvider iconProvider)
        {
            Guard.ArgumentNotNull(iconProvider, nameof(iconProvider));

            this.iconProvider = iconProvider;
        }

        /// <summary>
        /// Gets the icon image.
        /// </summary>
        /// <param name="key">
        /// The icon key.
        /// </param>
        /// <returns>
        /// Returns a task with the <see cref="ImageSource"/>.
        /// </returns>
        public async Task<ImageSource> GetIconAsync(string key)
        {
            if (iconCache.ContainsKey(key))
            {
                return this.iconCache[key];
            }

            // The data store is asked only when the application has no icon for the key.
            var iconData = await this.iconProvider.GetApplicationIconDataAsync(key).ConfigureAwait(false);

            if (iconData.HasNoValue)
            {
                iconData = await this.iconProvider.GetDataStoreIconDataAsync(key).ConfigureAwait(false);
            }

            // Misses are not cached, so an unknown key queries both providers on every call and
            // returns null. GetOrAdd returns the instance already stored if another call added the
            // key first.
            return iconData.HasValue ? this.iconCache.GetOrAdd(key, iconData.Value.ToImageSource()) : null;
        }

        /// <summary>
        /// Refreshes the cache.
        /// </summary>
        /// <returns>
        /// Returns the task.
        /// </returns>
        public async Task RefreshCacheAsync()
        {
            // Both sets are fetched before the cache is cleared, so a failing fetch leaves the old
            // cache intact.
            var applicationIcons = await this.iconProvider.GetAllApplicationIconsAsync().ConfigureAwait(false);
            var dataStoreIcons = await this.iconProvider.GetAllDataStoreIconsAsync().ConfigureAwait(false);

            this.iconCache.Clear();

            // Application icons are added first, so TryAdd ignores a data store icon that has the
            // same key.
            applicationIcons.ForEach(c => this.iconCache.TryAdd(c.Key, c.Value.ToImageSource()));
            dataStoreIcons.ForEach(c => this.iconCache.TryAdd(c.Key, c.Value.ToImageSource()));
        }
    }
}
