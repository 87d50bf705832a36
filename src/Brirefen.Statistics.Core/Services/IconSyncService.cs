/*
 * Keeps the locally stored icons in step with a web service that delivers them as zip streams.
 * UpdateIconsAsync reads the last icon sync date from the sync metadata and checks for stored
 * icons of the Orig resolution. With none it downloads all application and data store icons;
 * otherwise it fetches each group only when its server date is newer than the last sync. Both
 * paths collect the extracted entries in one shared list through MakeHttpCall and pass that list
 * to the icon repository in a single call, even after a failed fetch. The sync timestamp moves
 * forward only when every requested fetch succeeded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Services
{
	public class IconSyncService : IIconSyncService
	{
		private readonly IServicesWebService servicesWebService;
		private readonly IDataSyncRepository dataSyncRepository;
		private readonly IIconRepository iconRepository;
		private readonly IIconZipFileHandler iconZipFileHandler;
		private readonly IDateTime dateTime;
		private readonly ILogger logger;

		public IconSyncService(
			IServicesWebService servicesWebService,
			IDataSyncRepository dataSyncRepository,
			IIconRepository iconRepository,
			IIconZipFileHandler iconZipFileHandler,
			IDateTime dateTime,
			ILoggerFactory loggerFactory)
		{
			Guard.ArgumentNotNull(servicesWebService, nameof(servicesWebService));
			Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));
			Guard.ArgumentNotNull(iconRepository, nameof(iconRepository));
			Guard.ArgumentNotNull(iconZipFileHandler, nameof(iconZipFileHandler));
			Guard.ArgumentNotNull(dateTime, nameof(dateTime));
			Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

			this.servicesWebService = servicesWebService;
			this.dataSyncRepository = dataSyncRepository;
			this.iconRepository = iconRepository;
			this.dateTime = dateTime;
			this.logger = loggerFactory.CreateLogger(GetType());
			this.iconZipFileHandler = iconZipFileHandler;
		}
		/// <summary>
		/// The two date parameters are compared with the last sync date to decide whether each icon
		/// group needs fetching; a null date never compares as older, so it always leads to a
		/// fetch.
		/// </summary>
		public async Task<bool> UpdateIconsAsync(DateTime? applicationIconUpdateDate, DateTime? dataStoreIconUpdateDate)
		{
			var displayResolution = EDisplayResolution.Orig;
			var dataSyncMetadata = await dataSyncRepository.GetDataSyncMetadataAsync().ConfigureAwait(false);
			// The time of day is dropped, so a sync at 15:30 counts as midnight of that day; a
			// server date later that same day is then still newer, and those icons are fetched
			// again rather than missed.
			var lastSynchronization = dataSyncMetadata.LastIconSynchronization.GetDateWithoutTime();

			// Only stored icons whose Resolution matches "Orig", ignoring case, count here, so
			// icons of other resolutions alone still cause a full download.
			var isIconsAvailable = (await iconRepository.GetAllIconsAsync().ConfigureAwait(false)).Any(x => String.Equals(x.Resolution,
																															displayResolution.ToString(),
																															StringComparison.OrdinalIgnoreCase));
			logger.Debug($"Update icons for resolution '{displayResolution}' and timestamp '{lastSynchronization.ToString("d",System.Globalization.CultureInfo.InvariantCulture)}'." );
			var stopWatch = new Stopwatch();
			stopWatch.Start();
			bool success;
			if (!isIconsAvailable)
			{
				success = await DownloadInitialIconsPackedAsync().ConfigureAwait(false);
			}
			else
			{
				success = await UpdateIconsPackedAsync(lastSynchronization, applicationIconUpdateDate, dataStoreIconUpdateDate).ConfigureAwait(false);
			}
			if (success)
			{
				// The metadata is touched only on success, so after a failure the old date stays
				// and the next run asks for the same changes again.
				await dataSyncRepository.UpdateDataSyncMetadataAsync(c => c.LastIconSynchronization = dateTime.UtcNow).ConfigureAwait(false);
			}
			stopWatch.Stop();
			logger.Debug($"Update icons finished in {stopWatch.ElapsedMilliseconds}ms. (successful = {success})");
			return success;
		}

		private async Task<bool> DownloadInitialIconsPackedAsync()
		{
			var iconEntries = new List<IconEntry>();
			// default(DateTime) is passed as a non-null minimum date, not as null. The data store
			// fetch runs even if the application fetch failed, and whatever was collected is still
			// stored.
			var applicationSuccess = await GetApplicationIconsEntries(iconEntries, default(DateTime)).ConfigureAwait(false);
			var dataStoreSuccess = await GetDataStoreIconsEntries(iconEntries, default(DateTime)).ConfigureAwait(false);
			await iconRepository.UpdateIconsAsync(iconEntries).ConfigureAwait(false);
			return applicationSuccess && dataStoreSuccess;
		}

		private async Task<bool> GetApplicationIconsEntries(List<IconEntry> iconEntries, DateTime? syncDate)
		{
			var displayResolution = EDisplayResolution.Orig;
			var result = await MakeHttpCall(async () => await servicesWebService.GetAllApplicationIconsPackedAsync(syncDate, displayResolution).ConfigureAwait(false), iconEntries).ConfigureAwait(false);
			if (!result)
			{
				logger.Warning("Could not retrieve application icons from web service.");
			}
			return result;
		}

		private async Task<bool> GetDataStoreIconsEntries(List<IconEntry> iconEntries, DateTime? syncDate)
		{
			var displayResolution = EDisplayResolution.Orig;
			var result = await MakeHttpCall(async () => await servicesWebService.GetAllDataStoreIconsPackedAsync(syncDate, displayResolution).ConfigureAwait(false), iconEntries).ConfigureAwait(false);
			if (!result)
			{
				logger.Warning("Could not retrieve data store icons from web service.");
			}
			return result;
		}

		/// <summary>
		/// Any state other than Success returns false and leaves the list untouched; on success the
		/// payload is unzipped and its entries are appended to the caller's list.
		/// </summary>
		private async Task<bool> MakeHttpCall(Func<Task<HttpRequestResult<System.IO.Stream>>> requestFunc, List<IconEntry> iconEntries)
		{
			var applicationIconsResponse = await requestFunc().ConfigureAwait(false);
			if (applicationIconsResponse.State != EHttpRequestState.Success)
			{
				return false;
			}
			var entries = iconZipFileHandler.ExtractIconsFromZipStream(applicationIconsResponse.Payload);
			iconEntries.AddRange(entries);
			return true;
		}

		private async Task<bool> UpdateIconsPackedAsync(DateTime? lastSynchronization, DateTime? applicationIconUpdateDate, DateTime? dataStoreIconUpdateDate)
		{
			var iconEntries = new List<IconEntry>();

			bool applicationSuccess = true;
			bool dataStoreSuccess = true;

			// Example: last sync on day 10 and a server date on day 12 gives false here, so icons
			// changed since day 10 are requested.
			if (applicationIconUpdateDate <= lastSynchronization)
			{
				logger.Info($"No new application icons available(ServerDate = {applicationIconUpdateDate:dd.MM.yyyy}, LastSync= {lastSynchronization:dd.MM.yyyy})");
			}
			else
			{
				// The date-only last sync value is sent as the lower bound for changed icons.
				applicationSuccess = await GetApplicationIconsEntries(iconEntries, lastSynchronization).ConfigureAwait(false);
			}
			if (dataStoreIconUpdateDate <= lastSynchronization)
			{
				logger.Info($"No new data store icons available(ServerDate = {dataStoreIconUpdateDate:dd.MM.yyyy}, LastSync= {lastSynchronization:dd.MM.yyyy})");
			}
			else
			{
				dataStoreSuccess = await GetDataStoreIconsEntries(iconEntries, lastSynchronization).ConfigureAwait(false);
			}

			// This also runs with an empty list when both groups were skipped; that case returns
			// true, so the sync timestamp still advances.
			await iconRepository.UpdateIconsAsync(iconEntries).ConfigureAwait(false);
			return applicationSuccess && dataStoreSuccess;
		}
	}
}
