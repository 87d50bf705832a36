/*
 * Wraps a lazily created statistics API client so callers can fetch statistics, statistic headers,
 * reference data and the app configuration over HTTP. Most public methods follow the same path:
 * check the access token, build a header set carrying it as a bearer token, get the shared client
 * through GetClientAsync, read any per-call settings, and pass the API call as a delegate to the
 * error handler, which produces the HttpRequestResult. The client is built on first use from the
 * API URL in the application settings and is then reused by every later call on the same instance.
 * GetStatisticHeadersAsync and GetLastUpdatesAsync send no token, and GetLastUpdatesAsync alone
 * skips the error handler and returns the raw API result.
 */
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.Factories;
using Brirefen.Statistics.Domain.StatisticsApi;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
	public class StatisticsWebService : IStatisticsWebService
	{
		private readonly IStatisticsApiClientFactory clientFactory;
		private readonly IWebServiceErrorHandler webServiceErrorHandler;
		private readonly IApplicationSettings settings;
		/// <summary>
		/// Cached API client. It is null until the first GetClientAsync call and is then kept for
		/// the life of this service, so a later change to the API URL in settings does not reach an
		/// existing instance.
		/// </summary>
		private IUSTERStatisticsAPI client;

		public StatisticsWebService(IStatisticsApiClientFactory clientFactory, IWebServiceErrorHandler webServiceErrorHandler, IApplicationSettings settings)
		{
			// All three dependencies are checked before any is stored, and each check is given the
			// parameter name it refers to.
			Guard.ArgumentNotNull(clientFactory, "clientFactory");
			Guard.ArgumentNotNull(webServiceErrorHandler, "webServiceErrorHandler");
			Guard.ArgumentNotNull(settings, "settings");
			this.clientFactory = clientFactory;
			this.webServiceErrorHandler = webServiceErrorHandler;
			this.settings = settings;
		}
		

		public async Task<HttpRequestResult<IList<Statistic>>> GetStatisticsAsync(DateTime updatedAfter, string accessToken)
		{
			// The token is checked before any settings or network work is started.
			Guard.ArgumentNotNull(accessToken, "accessToken");
			// The header set is built once here and captured by the lambda below, so the API call
			// carries this token.
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			// The edition id is read from settings on every call and not cached, so a changed
			// edition applies to the next request.
			string statisticsEditionId = await this.settings.GetStatisticsEditionIdAsync()
				.ConfigureAwait(false);
			// The API call is passed as a lambda rather than awaited here, so the error handler
			// runs it and turns its outcome into the HttpRequestResult.
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetRedStatisticsAsync(updatedAfter, statisticsEditionId, customHeaders))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Returns the statistics as a Stream instead of a deserialized list. Note that the client
		/// method takes the edition id before updatedAfter, the reverse of GetRedStatisticsAsync.
		/// </summary>
		public async Task<HttpRequestResult<Stream>> GetStatisticsCompressedAsync(DateTime updatedAfter, string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			string statisticsEditionId = await this.settings.GetStatisticsEditionIdAsync()
				.ConfigureAwait(false);
			// A nullable per-file count taken from settings and passed to the API unchanged,
			// including when it is null.
			int? statisticsPerFile = this.settings.StatisticsPerFile;
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetRedStatisticsCompressedAsync(
				statisticsEditionId, updatedAfter, statisticsPerFile, customHeaders))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// The only statistics call without a token: it takes no access token and sends no custom
		/// headers, only the date and the edition id.
		/// </summary>
		public async Task<HttpRequestResult<IList<StatisticHeader>>> GetStatisticHeadersAsync(DateTime updatedAfter)
		{
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			string statisticsEditionId = await this.settings.GetStatisticsEditionIdAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetRedStatisticHeadersAsync(updatedAfter, statisticsEditionId))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// This and the reference-data methods after it repeat the token and header pattern but
		/// read no edition id, so their requests depend on the token alone.
		/// </summary>
		public async Task<HttpRequestResult<IList<MaterialStateGrouping>>> GetMaterialStateGroupingsAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetMaterialStateGroupingsAsync(customHeaders))
				.ConfigureAwait(false);
		}

		public async Task<HttpRequestResult<IList<ProcessSequence>>> GetProcessSequencesAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetProcessSequencesAsync(customHeaders))
				.ConfigureAwait(false);
		}

		public async Task<HttpRequestResult<IList<CharacteristicUnitFormat>>> GetCharacteristicUnitFormatsAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetCharacteristicUnitFormatsAsync(customHeaders))
				.ConfigureAwait(false);
		}

		public async Task<HttpRequestResult<IList<MaterialStateGroupUnitFormat>>> GetMaterialStateGroupUnitFormatsAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetMaterialStateGroupUnitFormatsAsync(customHeaders))
				.ConfigureAwait(false);
		}

		public async Task<HttpRequestResult<IList<BrirefenProductCharacteristicGrouping>>> GetUserProductCharacteristicGroupingsAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetUserProductCharacteristicGroupingsAsync(customHeaders))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Returns a single ordering object rather than a list, still wrapped by the error handler.
		/// </summary>
		public async Task<HttpRequestResult<DomainModelEnumOrdering>> GetDomainModelEnumOrderingAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetDomainModelEnumOrderingAsync(customHeaders))
				.ConfigureAwait(false);
		}

		public async Task<HttpRequestResult<IList<DimensionDefinitionEntry>>> GetDimensionDefinitionsAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetDimensionDefinitionsAsync(customHeaders))
				.ConfigureAwait(false);
		}

		public async Task<HttpRequestResult<DomainModelEnums>> GetDomainModelEnumsAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetDomainModelEnumsAsync(customHeaders))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Fetches the app configuration with the caller's token, in the same wrapped form as the
		/// reference data.
		/// </summary>
		public async Task<HttpRequestResult<AppConfiguration>> GetAppConfigurationAsync(string accessToken)
		{
			Guard.ArgumentNotNull(accessToken, "accessToken");
			CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceErrorHandler.HandleResponseAsync(() => webServiceClient.GetAppConfigurationAsync(customHeaders))
				.ConfigureAwait(false);
		}
		
		/// <summary>
		/// Not wrapped by the error handler, so the result is the bare LastUpdates, and any
		/// exception from the client call reaches the caller directly.
		/// </summary>
		public async Task<LastUpdates> GetLastUpdatesAsync()
		{
			IUSTERStatisticsAPI webServiceClient = await this.GetClientAsync()
				.ConfigureAwait(false);
			return await webServiceClient.GetLastUpdatesAsync()
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Lazily builds the client. The settings lookup and the factory call run only while the
		/// cached field is null, and each later call returns the stored instance without touching
		/// settings.
		/// </summary>
		private async Task<IUSTERStatisticsAPI> GetClientAsync()
		{
			// client instance
			if (this.client == null)
			{
				// get uri from setting
				var uri = await this.settings.GetStatisticsApiUrlAsync()
					.ConfigureAwait(false);
				// The client is stored in the field before it is returned, so the URL from
				// settings is read once per service instance.
				this.client = this.clientFactory.CreateClient(uri);
			}
			return client;
		}
	}
}
