/*
 * Declares the Services API operations that BRIREFENServicesAPI implements, each returning a
 * Microsoft.Rest HttpOperationResponse, typed where the operation yields a body. Every method ends
 * with optional custom headers and a cancellation token. Every value that fills a route
 * placeholder in the implementation is a required parameter, and most others default to null.
 * These defaults exist only on the interface, so they apply only to calls made through this type.
 */
namespace Brirefen.Statistics.Domain.ServicesApi
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Domain.ServicesApi.Models;
    using Microsoft.Rest;
    using Headers = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

    /// <summary>
    /// Operations of the Services API (<see cref="BRIREFENServicesAPIExtensions"/> describes each).
    /// </summary>
    public interface IUSTERServicesAPI
    {
        /// <summary>
        /// Both parameters may be left out; the call then sends no extra headers and uses the
        /// default token, which is never cancelled.
        /// </summary>
        Task<HttpOperationResponse<ClientConfiguration>> GetClientConfigurationWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<Document>>> GetDocumentsWithHttpMessagesAsync(string applicationId, string language = null, DateTime? updatedAfter = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Only applicationId is required; key, language and version default to null, so a call can
        /// pass any subset of them.
        /// </summary>
        Task<HttpOperationResponse> DeleteDocumentWithHttpMessagesAsync(string applicationId, string key = null, string language = null, string version = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// key, language and version have no defaults because the implementation places them in the
        /// route path.
        /// </summary>
        Task<HttpOperationResponse<System.IO.Stream>> GetDocumentFileWithHttpMessagesAsync(string applicationId, string key, string language, string version, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// startFile and size are required though they are not path segments; size is an int, so it
        /// can never be null. The two streams default to null.
        /// </summary>
        Task<HttpOperationResponse> PutDocumentWithHttpMessagesAsync(string applicationId, string key, string language, string version, string startFile, int size, System.IO.Stream documentFilePayload = null, System.IO.Stream commentPayload = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<IconEntry>>> GetIconsWithHttpMessagesAsync(string applicationId, DateTime? updatedAfter = null, string resolution = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse> DeleteIconWithHttpMessagesAsync(string applicationId, string key = null, string resolution = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Takes the same parameters as GetIconsWithHttpMessagesAsync; only the result differs, a
        /// Stream in place of a list.
        /// </summary>
        Task<HttpOperationResponse<System.IO.Stream>> GetIconsPackedWithHttpMessagesAsync(string applicationId, DateTime? updatedAfter = null, string resolution = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<System.IO.Stream>> GetIconFileWithHttpMessagesAsync(string applicationId, string key, string resolution, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// mediaType and size are required, while the file and comment streams default to null.
        /// </summary>
        Task<HttpOperationResponse> PutIconWithHttpMessagesAsync(string applicationId, string key, string resolution, string mediaType, int size, System.IO.Stream filePayload = null, System.IO.Stream comment = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The only operation whose application parameter is optional; it is one string, not a
        /// list.
        /// </summary>
        Task<HttpOperationResponse<IList<LastUpdates>>> GetLastUpdatesWithHttpMessagesAsync(string applicationIds = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<SettingPair>>> GetSettingsWithHttpMessagesAsync(string applicationId, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// settingPairs defaults to null, so a call may leave out the body.
        /// </summary>
        Task<HttpOperationResponse> PutSettingsWithHttpMessagesAsync(string applicationId, IList<SettingPair> settingPairs = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse> DeleteSettingsWithHttpMessagesAsync(string applicationId, string key = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<TranslationEntry>>> GetTranslationsWithHttpMessagesAsync(string applicationId, DateTime? updatedAfter = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse> PutTranslationsWithHttpMessagesAsync(string applicationId, IList<TranslationEntry> translationEntries = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse> DeleteTranslationsWithHttpMessagesAsync(string applicationId, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// language is required here because it is a path segment, while updatedAfter stays
        /// optional.
        /// </summary>
        Task<HttpOperationResponse<IList<TranslationEntry>>> GetTranslationsForLanguageWithHttpMessagesAsync(string applicationId, string language, DateTime? updatedAfter = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Addresses one entry by application, language and key, all three required.
        /// </summary>
        Task<HttpOperationResponse<TranslationEntry>> GetTranslationWithHttpMessagesAsync(string applicationId, string language, string key, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<IList<string>>> GetLanguagesWithHttpMessagesAsync(string applicationId, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<System.IO.Stream>> GetTranslationsFileWithHttpMessagesAsync(string applicationId, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse> PostTranslationsFileWithHttpMessagesAsync(string applicationId, System.IO.Stream filePayload = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<UserInfo>> GetMeWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// newDisplayName may be left out and is then null.
        /// </summary>
        Task<HttpOperationResponse> PatchDisplayNameWithHttpMessagesAsync(string newDisplayName = null, Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// A nullable result, so the Body of the response can be null.
        /// </summary>
        Task<HttpOperationResponse<bool?>> GetIsAliveWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<DateTime?>> GetServerUtcTimeWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<string>> GetVersionWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<string>> GetAuthorizeWithHttpMessagesAsync(Headers customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
