/*
 * Turns the app's Services API requests into calls on one shared generated client. Each public
 * request takes its application or data store id from the settings, or from the given entry, and
 * runs through HandleAsync, which passes the call to the error handler and returns its
 * HttpRequestResult. The client is made on first use from a URL that the settings fetch
 * asynchronously, and it is reused afterwards. GetLastUpdatesAsync is the one request not sent
 * through the error handler, so its exceptions reach the caller directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.Factories;
using Brirefen.Statistics.Domain.ServicesApi;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;
using Microsoft.Rest;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// The paired methods below differ only in which settings id they send: the application id or
    /// the data store id.
    /// </summary>
    public class ServicesWebService : IServicesWebService
    {
        private readonly IServicesApiClientFactory clientFactory;
        private readonly IWebServiceErrorHandler webServiceErrorHandler;
        private readonly IApplicationSettings settings;
        /// <summary>
        /// Null until the first request; after that, all requests share this one instance.
        /// </summary>
        private IUSTERServicesAPI client;

        public ServicesWebService(IServicesApiClientFactory clientFactory, IWebServiceErrorHandler webServiceErrorHandler, IApplicationSettings settings)
        {
            Guard.ArgumentNotNull(clientFactory, nameof(clientFactory));
            Guard.ArgumentNotNull(webServiceErrorHandler, nameof(webServiceErrorHandler));
            Guard.ArgumentNotNull(settings, nameof(settings));

            this.clientFactory = clientFactory;
            this.webServiceErrorHandler = webServiceErrorHandler;
            this.settings = settings;
        }

        /// <summary>
        /// The resolution is sent as the enum member's name through ToString.
        /// </summary>
        public Task<HttpRequestResult<IList<IconEntry>>> GetAllApplicationIconsAsync(DateTime? updatedAfter, EDisplayResolution resolution)
        {
            return this.HandleAsync(c => c.GetIconsAsync(this.settings.ApplicationId, updatedAfter, resolution.ToString()));
        }

        public Task<HttpRequestResult<IList<IconEntry>>> GetAllDataStoreIconsAsync(DateTime? updatedAfter, EDisplayResolution resolution)
        {
            return this.HandleAsync(c => c.GetIconsAsync(this.settings.DataStoreId, updatedAfter, resolution.ToString()));
        }

        /// <summary>
        /// The packed variant asks the client for a single stream instead of a list of entries.
        /// </summary>
        public Task<HttpRequestResult<System.IO.Stream>> GetAllApplicationIconsPackedAsync(DateTime? updatedAfter, EDisplayResolution resolution)
        {
            return this.HandleAsync(c => c.GetIconsPackedAsync(this.settings.ApplicationId, updatedAfter, resolution.ToString()));
        }

        public Task<HttpRequestResult<System.IO.Stream>> GetAllDataStoreIconsPackedAsync(DateTime? updatedAfter, EDisplayResolution resolution)
        {
            return this.HandleAsync(c => c.GetIconsPackedAsync(this.settings.DataStoreId, updatedAfter, resolution.ToString()));
        }

        /// <summary>
        /// The ids come from the entry itself, not from the settings, so this serves both
        /// application and data store icons. The result keeps the full HTTP response around the
        /// stream.
        /// </summary>
        public Task<HttpRequestResult<HttpOperationResponse<System.IO.Stream>>> GetIconAsync(IconEntry iconEntry)
        {
            Guard.ArgumentNotNull(iconEntry, nameof(iconEntry));
            return this.HandleAsync(c => c.GetIconFileWithHttpMessagesAsync(iconEntry.ApplicationId, iconEntry.Key, iconEntry.Resolution));
        }

        public Task<HttpRequestResult<IList<TranslationEntry>>> GetAllApplicationTranslationsAsync(DateTime? updatedAfter)
        {
            return this.HandleAsync(c => c.GetTranslationsAsync(this.settings.ApplicationId, updatedAfter));
        }

        public Task<HttpRequestResult<IList<TranslationEntry>>> GetAllDataStoreTranslationsAsync(DateTime? updatedAfter)
        {
            return this.HandleAsync(c => c.GetTranslationsAsync(this.settings.DataStoreId, updatedAfter));
        }

        public Task<HttpRequestResult<IList<Document>>> GetAllDocumentsAsync(DateTime? updatedAfter)
        {
            return this.HandleAsync(c => c.GetDocumentsAsync(this.settings.ApplicationId, null, updatedAfter));
        }

        /// <summary>
        /// The document's own application id, key, language and version select the file.
        /// </summary>
        public Task<HttpRequestResult<HttpOperationResponse<System.IO.Stream>>> GetDocumentAsync(Document document)
        {
            Guard.ArgumentNotNull(document, nameof(document));
            return this.HandleAsync(c => c.GetDocumentFileWithHttpMessagesAsync(document.ApplicationId, document.Key, document.Language, document.Version));
        }

        public Task<HttpRequestResult<object>> PatchUserNameAsync(string accessToken)
        {
            Guard.ArgumentNotNull(accessToken, nameof(accessToken));
            // The bearer token goes into headers made for this call only; the shared client is not
            // changed, so other requests don't carry it.
            CustomHeadersDictionary customHeaders = new CustomHeadersDictionary().AddBearerToken(accessToken);
            return this.HandleAsync(c => c.PatchUserNameAsync(customHeaders: customHeaders));
        }

        /// <summary>
        /// Both ids go in one comma-joined argument: an application id "app" and a data store id
        /// "store" give "app,store".
        /// </summary>
        public async Task<IList<LastUpdates>> GetLastUpdatesAsync()
        {
            IUSTERServicesAPI webServiceClient = await this.GetClientAsync().ConfigureAwait(false);
            return await webServiceClient.GetLastUpdatesAsync($"{this.settings.ApplicationId},{this.settings.DataStoreId}").ConfigureAwait(false);
        }

        /// <summary>
        /// The client is fetched outside the error handler. A failure while reading the URL or
        /// creating the client therefore propagates instead of becoming an HttpRequestResult.
        /// </summary>
        private async Task<HttpRequestResult<T>> HandleAsync<T>(Func<IUSTERServicesAPI, Task<T>> webServiceCall)
            where T : class
        {
            IUSTERServicesAPI webServiceClient = await this.GetClientAsync().ConfigureAwait(false);
            // The call is deferred as a lambda, so the error handler runs it inside its own
            // handling.
            return await this.webServiceErrorHandler.HandleResponseAsync(() => webServiceCall(webServiceClient)).ConfigureAwait(false);
        }

        /// <summary>
        /// If reading the URL throws, the field stays null and the next request tries again.
        /// </summary>
        private async Task<IUSTERServicesAPI> GetClientAsync()
        {
            if (this.client == null)
            {
                var uri = await this.settings.GetServicesApiUrlAsync().ConfigureAwait(false);
                this.client = this.clientFactory.CreateClient(uri);
            }

            return this.client;
        }
    }
}
