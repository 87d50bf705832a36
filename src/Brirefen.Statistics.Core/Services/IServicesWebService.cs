/*
 * Client for the services API: icons, translations, documents, a user name patch and last update
 * info. Most calls wrap their payload in HttpRequestResult and accept a nullable updatedAfter
 * date. GetLastUpdatesAsync returns its list unwrapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Rest;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Domain.ServicesApi.Models;

namespace Brirefen.Statistics.Core.Services
{
    public interface IServicesWebService
    {
        Task<HttpRequestResult<IList<IconEntry>>> GetAllApplicationIconsAsync(DateTime? updatedAfter, EDisplayResolution resolution);

        Task<HttpRequestResult<IList<IconEntry>>> GetAllDataStoreIconsAsync(DateTime? updatedAfter, EDisplayResolution resolution);

        /// <summary>
        /// The packed variants return a Stream; IIconZipFileHandler turns a Stream into the same
        /// IconEntry list that the unpacked calls return.
        /// </summary>
        Task<HttpRequestResult<System.IO.Stream>> GetAllApplicationIconsPackedAsync(DateTime? updatedAfter, EDisplayResolution resolution);

        Task<HttpRequestResult<System.IO.Stream>> GetAllDataStoreIconsPackedAsync(DateTime? updatedAfter, EDisplayResolution resolution);

        /// <summary>
        /// Single-item downloads keep the full HttpOperationResponse, so callers can read the
        /// response as well as the body stream.
        /// </summary>
        Task<HttpRequestResult<HttpOperationResponse<System.IO.Stream>>> GetIconAsync(IconEntry iconEntry);

        Task<HttpRequestResult<IList<TranslationEntry>>> GetAllApplicationTranslationsAsync(DateTime? updatedAfter);

        Task<HttpRequestResult<IList<TranslationEntry>>> GetAllDataStoreTranslationsAsync(DateTime? updatedAfter);

        Task<HttpRequestResult<IList<Document>>> GetAllDocumentsAsync(DateTime? updatedAfter);

        Task<HttpRequestResult<HttpOperationResponse<System.IO.Stream>>> GetDocumentAsync(Document document);

        Task<HttpRequestResult<object>> PatchUserNameAsync(string accessToken);

        Task<IList<LastUpdates>> GetLastUpdatesAsync();
    }
}
