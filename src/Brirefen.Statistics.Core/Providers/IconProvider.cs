/*
 * Serves icon images stored per owner id, where the owner is either the application or the data
 * store named in the settings. Single lookups fetch one entry by owner and key and copy its bytes
 * and resolution into an IconData. The bulk methods load every icon entry, keep only the owner's
 * entries at the current display resolution and at the original resolution, and merge them into
 * one dictionary by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    public class IconProvider : IIconProvider
    {
        private readonly IIconRepository iconRepository;
        private readonly IApplicationSettings settings;
        private readonly IDisplayResolutionProvider displayResolutionProvider;

        public IconProvider(IIconRepository iconRepository, IApplicationSettings settings, IDisplayResolutionProvider displayResolutionProvider)
        {
            Guard.ArgumentNotNull(iconRepository, nameof(iconRepository));
            Guard.ArgumentNotNull(settings, nameof(settings));

            this.iconRepository = iconRepository;
            this.settings = settings;
            this.displayResolutionProvider = displayResolutionProvider;
        }

        public async Task<Maybe<IconData>> GetApplicationIconDataAsync(string key)
        {
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            return await GetImageDataAsync(settings.ApplicationId, key).ConfigureAwait(false);
        }

        public async Task<Maybe<IconData>> GetDataStoreIconDataAsync(string key)
        {
            Guard.ArgumentNotNullOrEmpty(key, nameof(key));

            return await GetImageDataAsync(settings.DataStoreId, key).ConfigureAwait(false);
        }

        public async Task<IDictionary<string, IconData>> GetAllApplicationIconsAsync()
        {
            return await GetAllIconsAsync(settings.ApplicationId).ConfigureAwait(false);
        }

        public async Task<IDictionary<string, IconData>> GetAllDataStoreIconsAsync()
        {
            return await GetAllIconsAsync(settings.DataStoreId).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns Maybe None when the repository has no entry for the id and key; otherwise copies
        /// the binary and resolution into a new IconData.
        /// </summary>
        private async Task<Maybe<IconData>> GetImageDataAsync(string applicationId, string key)
        {
            var iconData = await iconRepository.GetIconEntryAsync(applicationId, key).ConfigureAwait(false);

            return iconData.HasValue ? new IconData(iconData.Value.IconBinary, iconData.Value.Resolution) : Maybe<IconData>.None;
        }

        private async Task<IDictionary<string, IconData>> GetAllIconsAsync(string applicationId)
        {
            var iconsByKey = new Dictionary<string, IconData>();
            var iconEntries = await iconRepository.GetAllIconsAsync().ConfigureAwait(false);
            // The resolution enum's name is compared as text, ignoring case, against the
            // Resolution stored on each entry.
            var currentResolution = displayResolutionProvider.GetDisplayResolution().ToString();

            var currentIconData = iconEntries.Where(x => string.Equals(currentResolution, x.Resolution, StringComparison.OrdinalIgnoreCase) && string.Equals(x.ApplicationId, applicationId, StringComparison.OrdinalIgnoreCase)).ToList();
            var originalIconData = iconEntries.Where(x => string.Equals(EDisplayResolution.Orig.ToString(), x.Resolution, StringComparison.OrdinalIgnoreCase) && string.Equals(x.ApplicationId, applicationId, StringComparison.OrdinalIgnoreCase)).ToList();

            // The original-resolution pass runs second, so for a key present in both sets the
            // dictionary keeps the original-resolution entry.
            AddOrUpdateRange(iconsByKey, currentIconData);
            AddOrUpdateRange(iconsByKey, originalIconData);

            return iconsByKey;
        }

        /// <summary>
        /// Indexer assignment adds new keys and overwrites existing ones, so duplicate keys do not
        /// throw as Add would.
        /// </summary>
        private static void AddOrUpdateRange(IDictionary<string, IconData> iconsByKey, IEnumerable<IconEntry> items)
        {
            foreach (var item in items)
            {
                iconsByKey[item.Key] = new IconData(item.IconBinary, item.Resolution);
            }
        }
    }
}
