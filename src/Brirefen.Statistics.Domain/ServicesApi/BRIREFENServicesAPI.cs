/*
 * Implements each Services API operation as one call to the inherited SendAsync. Each call passes
 * an HTTP verb, a route template, an anonymous object of values, the caller's headers and
 * cancellation token, and for uploads a body. Operations with a typed result return SendAsync's
 * task directly, and the others await SendAsync<object>. Member names in each values object match
 * the braces in the route, and any further members, such as language and updatedAfter, have no
 * placeholder of their own. The class declares no fields of its own.
 */
namespace Brirefen.Statistics.Domain.ServicesApi
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Domain.ServicesApi.Models;
    using Brirefen.Statistics.Domain.Util;
    using Microsoft.Rest;
    using Headers = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

    /// <summary>
    /// Client of the Services API: each operation's verb, route and query.
    /// </summary>
    public class BRIREFENServicesAPI : RestApiClient<BRIREFENServicesAPI>, IUSTERServicesAPI
    {
        /// <summary>
        /// initializes a new client for the Services API at <paramref name="baseUri"/>
        /// </summary>
        public BRIREFENServicesAPI(Uri baseUri) : base(baseUri)
        {
        }

        /// <summary>
        /// The parameters carry no defaults here; the defaults declared on IUSTERServicesAPI apply
        /// only to calls made through that interface. This route has no placeholders and the
        /// operation takes no values, so null is passed.
        /// </summary>
        public Task<HttpOperationResponse<ClientConfiguration>> GetClientConfigurationWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<ClientConfiguration>("GET", "api/v1/clientconfiguration", null, customHeaders, cancellationToken);

        /// <summary>
        /// applicationId fills {applicationId}; language and updatedAfter travel in the same
        /// object, and are null when left out through the interface.
        /// </summary>
        public Task<HttpOperationResponse<IList<Document>>> GetDocumentsWithHttpMessagesAsync(string applicationId, string language, DateTime? updatedAfter, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<Document>>("GET", "api/v1/documents/{applicationId}", new { applicationId, language, updatedAfter }, customHeaders, cancellationToken);

        /// <summary>
        /// The await lets the result be returned as the base HttpOperationResponse:
        /// HttpOperationResponse&lt;object&gt; derives from it, but
        /// Task&lt;HttpOperationResponse&lt;object&gt;&gt; does not convert to
        /// Task&lt;HttpOperationResponse&gt;. Unlike the file route, this route names only
        /// applicationId, so key, language and version have no path segment.
        /// </summary>
        public async Task<HttpOperationResponse> DeleteDocumentWithHttpMessagesAsync(string applicationId, string key, string language, string version, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("DELETE", "api/v1/documents/{applicationId}", new { applicationId, key, language, version }, customHeaders, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// All four values are route placeholders here, so the document is addressed wholly by
        /// path, and the response body is typed as a Stream.
        /// </summary>
        public Task<HttpOperationResponse<System.IO.Stream>> GetDocumentFileWithHttpMessagesAsync(string applicationId, string key, string language, string version, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<System.IO.Stream>("GET", "api/v1/documents/{applicationId}/{key}/{language}/{version}", new { applicationId, key, language, version }, customHeaders, cancellationToken);

        /// <summary>
        /// The values take two paths: the identifying values, startFile and size go in the values
        /// object, while both streams are handed to Form as a second anonymous object and passed as
        /// the body.
        /// </summary>
        public async Task<HttpOperationResponse> PutDocumentWithHttpMessagesAsync(string applicationId, string key, string language, string version, string startFile, int size, System.IO.Stream documentFilePayload, System.IO.Stream commentPayload, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("PUT", "api/v1/documents/{applicationId}/{key}/{language}/{version}", new { applicationId, key, language, version, startFile, size }, customHeaders, cancellationToken, Form(new { documentFilePayload, commentPayload })).ConfigureAwait(false);

        /// <summary>
        /// updatedAfter and resolution have no placeholder; only applicationId is in the path.
        /// </summary>
        public Task<HttpOperationResponse<IList<IconEntry>>> GetIconsWithHttpMessagesAsync(string applicationId, DateTime? updatedAfter, string resolution, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<IconEntry>>("GET", "api/v1/icons/{applicationId}", new { applicationId, updatedAfter, resolution }, customHeaders, cancellationToken);

        public async Task<HttpOperationResponse> DeleteIconWithHttpMessagesAsync(string applicationId, string key, string resolution, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("DELETE", "api/v1/icons/{applicationId}", new { applicationId, key, resolution }, customHeaders, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// Same values as GetIcons, but the route ends in /packed and the result is a Stream in
        /// place of a list of entries.
        /// </summary>
        public Task<HttpOperationResponse<System.IO.Stream>> GetIconsPackedWithHttpMessagesAsync(string applicationId, DateTime? updatedAfter, string resolution, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<System.IO.Stream>("GET", "api/v1/icons/{applicationId}/packed", new { applicationId, updatedAfter, resolution }, customHeaders, cancellationToken);

        /// <summary>
        /// key and resolution become path segments here, unlike DeleteIcon, which sends them beside
        /// a route naming only applicationId.
        /// </summary>
        public Task<HttpOperationResponse<System.IO.Stream>> GetIconFileWithHttpMessagesAsync(string applicationId, string key, string resolution, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<System.IO.Stream>("GET", "api/v1/icons/{applicationId}/{key}/{resolution}", new { applicationId, key, resolution }, customHeaders, cancellationToken);

        /// <summary>
        /// Same shape as PutDocument: mediaType and size travel with the route values, and the file
        /// and comment streams go through Form.
        /// </summary>
        public async Task<HttpOperationResponse> PutIconWithHttpMessagesAsync(string applicationId, string key, string resolution, string mediaType, int size, System.IO.Stream filePayload, System.IO.Stream comment, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("PUT", "api/v1/icons/{applicationId}/{key}/{resolution}", new { applicationId, key, resolution, mediaType, size }, customHeaders, cancellationToken, Form(new { filePayload, comment })).ConfigureAwait(false);

        /// <summary>
        /// The route has no placeholder, so the single applicationIds string is the only value
        /// sent.
        /// </summary>
        public Task<HttpOperationResponse<IList<LastUpdates>>> GetLastUpdatesWithHttpMessagesAsync(string applicationIds, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<LastUpdates>>("GET", "api/v1/lastupdates", new { applicationIds }, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<SettingPair>>> GetSettingsWithHttpMessagesAsync(string applicationId, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<SettingPair>>("GET", "api/v1/settings/{applicationId}", new { applicationId }, customHeaders, cancellationToken);

        /// <summary>
        /// settingPairs is passed as the body as it is, without Form, unlike the stream uploads.
        /// </summary>
        public async Task<HttpOperationResponse> PutSettingsWithHttpMessagesAsync(string applicationId, IList<SettingPair> settingPairs, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("PUT", "api/v1/settings/{applicationId}", new { applicationId }, customHeaders, cancellationToken, settingPairs).ConfigureAwait(false);

        public async Task<HttpOperationResponse> DeleteSettingsWithHttpMessagesAsync(string applicationId, string key, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("DELETE", "api/v1/settings/{applicationId}", new { applicationId, key }, customHeaders, cancellationToken).ConfigureAwait(false);

        public Task<HttpOperationResponse<IList<TranslationEntry>>> GetTranslationsWithHttpMessagesAsync(string applicationId, DateTime? updatedAfter, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<TranslationEntry>>("GET", "api/v1/translations/{applicationId}", new { applicationId, updatedAfter }, customHeaders, cancellationToken);

        /// <summary>
        /// translationEntries goes as the body directly, in the same way as settingPairs.
        /// </summary>
        public async Task<HttpOperationResponse> PutTranslationsWithHttpMessagesAsync(string applicationId, IList<TranslationEntry> translationEntries, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("PUT", "api/v1/translations/{applicationId}", new { applicationId }, customHeaders, cancellationToken, translationEntries).ConfigureAwait(false);

        /// <summary>
        /// Takes no key or language, unlike DeleteSettings and DeleteIcon on the same kind of
        /// route.
        /// </summary>
        public async Task<HttpOperationResponse> DeleteTranslationsWithHttpMessagesAsync(string applicationId, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("DELETE", "api/v1/translations/{applicationId}", new { applicationId }, customHeaders, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// Differs from GetTranslations only by the {language} path segment.
        /// </summary>
        public Task<HttpOperationResponse<IList<TranslationEntry>>> GetTranslationsForLanguageWithHttpMessagesAsync(string applicationId, string language, DateTime? updatedAfter, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<TranslationEntry>>("GET", "api/v1/translations/{applicationId}/{language}", new { applicationId, language, updatedAfter }, customHeaders, cancellationToken);

        /// <summary>
        /// All three values are path segments, and the result is a single entry instead of a list.
        /// </summary>
        public Task<HttpOperationResponse<TranslationEntry>> GetTranslationWithHttpMessagesAsync(string applicationId, string language, string key, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<TranslationEntry>("GET", "api/v1/translations/{applicationId}/{language}/{key}", new { applicationId, language, key }, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<string>>> GetLanguagesWithHttpMessagesAsync(string applicationId, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<IList<string>>("GET", "api/v1/languages/{applicationId}", new { applicationId }, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<System.IO.Stream>> GetTranslationsFileWithHttpMessagesAsync(string applicationId, Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<System.IO.Stream>("GET", "api/v1/translationfiles/{applicationId}", new { applicationId }, customHeaders, cancellationToken);

        /// <summary>
        /// The only POST: its single stream goes through Form as the body.
        /// </summary>
        public async Task<HttpOperationResponse> PostTranslationsFileWithHttpMessagesAsync(string applicationId, System.IO.Stream filePayload, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("POST", "api/v1/translationfiles/{applicationId}", new { applicationId }, customHeaders, cancellationToken, Form(new { filePayload })).ConfigureAwait(false);

        public Task<HttpOperationResponse<UserInfo>> GetMeWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<UserInfo>("GET", "api/v1/me", null, customHeaders, cancellationToken);

        /// <summary>
        /// The only PATCH; newDisplayName goes in the values object because the route has no
        /// placeholder.
        /// </summary>
        public async Task<HttpOperationResponse> PatchDisplayNameWithHttpMessagesAsync(string newDisplayName, Headers customHeaders, CancellationToken cancellationToken)
            => await this.SendAsync<object>("PATCH", "api/v1/me/displayname", new { newDisplayName }, customHeaders, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The result type is nullable, so the response Body can be null.
        /// </summary>
        public Task<HttpOperationResponse<bool?>> GetIsAliveWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<bool?>("GET", "api/v1/isalive", null, customHeaders, cancellationToken);

        /// <summary>
        /// Like GetIsAlive, this result type is nullable.
        /// </summary>
        public Task<HttpOperationResponse<DateTime?>> GetServerUtcTimeWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<DateTime?>("GET", "api/v1/serverutctime", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<string>> GetVersionWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<string>("GET", "api/v1/version", null, customHeaders, cancellationToken);

        /// <summary>
        /// The body comes back as a plain string, as in GetVersion.
        /// </summary>
        public Task<HttpOperationResponse<string>> GetAuthorizeWithHttpMessagesAsync(Headers customHeaders, CancellationToken cancellationToken)
            => this.SendAsync<string>("GET", "api/v1/authorize", null, customHeaders, cancellationToken);
    }
}
