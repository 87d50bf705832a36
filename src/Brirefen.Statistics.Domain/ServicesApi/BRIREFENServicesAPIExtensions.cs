namespace Brirefen.Statistics.Domain.ServicesApi
{
    using Microsoft.Rest;
    using Models;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Extension methods for BRIREFENServicesAPI.
    /// </summary>
    public static class BRIREFENServicesAPIExtensions
    {
            /// <summary>
            /// Get client configuration for native client app
            /// </summary>
            /// <remarks>
            /// Get client configuration that has to be stored in app, because it has to be available offline
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static ClientConfiguration GetClientConfiguration(this IUSTERServicesAPI operations)
            {
                return operations.GetClientConfigurationAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get client configuration for native client app
            /// </summary>
            /// <remarks>
            /// Get client configuration that has to be stored in app, because it has to be available offline
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<ClientConfiguration> GetClientConfigurationAsync(this IUSTERServicesAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetClientConfigurationWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get document list
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='language'>
            /// Optinal filter for language
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            public static IList<Document> GetDocuments(this IUSTERServicesAPI operations, string applicationId, string language = default(string), System.DateTime? updatedAfter = default(System.DateTime?))
            {
                return operations.GetDocumentsAsync(applicationId, language, updatedAfter).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get document list
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='language'>
            /// Optinal filter for language
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<Document>> GetDocumentsAsync(this IUSTERServicesAPI operations, string applicationId, string language = default(string), System.DateTime? updatedAfter = default(System.DateTime?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetDocumentsWithHttpMessagesAsync(applicationId, language, updatedAfter, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Delete document
            /// </summary>
            /// <remarks>
            /// Deletes all dcuments, if no parameter is set.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Optinal key
            /// </param>
            /// <param name='language'>
            /// Optinal language
            /// </param>
            /// <param name='version'>
            /// Optinal version
            /// </param>
            public static void DeleteDocument(this IUSTERServicesAPI operations, string applicationId, string key = default(string), string language = default(string), string version = default(string))
            {
                operations.DeleteDocumentAsync(applicationId, key, language, version).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Delete document
            /// </summary>
            /// <remarks>
            /// Deletes all dcuments, if no parameter is set.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Optinal key
            /// </param>
            /// <param name='language'>
            /// Optinal language
            /// </param>
            /// <param name='version'>
            /// Optinal version
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task DeleteDocumentAsync(this IUSTERServicesAPI operations, string applicationId, string key = default(string), string language = default(string), string version = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.DeleteDocumentWithHttpMessagesAsync(applicationId, key, language, version, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Get document
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='version'>
            /// Version
            /// </param>
            public static System.IO.Stream GetDocumentFile(this IUSTERServicesAPI operations, string applicationId, string key, string language, string version)
            {
                return operations.GetDocumentFileAsync(applicationId, key, language, version).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get document
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='version'>
            /// Version
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.IO.Stream> GetDocumentFileAsync(this IUSTERServicesAPI operations, string applicationId, string key, string language, string version, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.GetDocumentFileWithHttpMessagesAsync(applicationId, key, language, version, null, cancellationToken).ConfigureAwait(false);
                _result.Request.Dispose();
                return _result.Body;
            }

            /// <summary>
            /// Create or update a document
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='version'>
            /// Version
            /// </param>
            /// <param name='startFile'>
            /// Start file within archive to be opened (for example in browser control)
            /// </param>
            /// <param name='size'>
            /// File size in bytes
            /// </param>
            /// <param name='documentFilePayload'>
            /// ZIP stream of a complete documentation
            /// </param>
            /// <param name='commentPayload'>
            /// Optional comment for document entry, in UTF-8
            /// </param>
            public static void PutDocument(this IUSTERServicesAPI operations, string applicationId, string key, string language, string version, string startFile, int size, System.IO.Stream documentFilePayload = default(System.IO.Stream), System.IO.Stream commentPayload = default(System.IO.Stream))
            {
                operations.PutDocumentAsync(applicationId, key, language, version, startFile, size, documentFilePayload, commentPayload).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Create or update a document
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='version'>
            /// Version
            /// </param>
            /// <param name='startFile'>
            /// Start file within archive to be opened (for example in browser control)
            /// </param>
            /// <param name='size'>
            /// File size in bytes
            /// </param>
            /// <param name='documentFilePayload'>
            /// ZIP stream of a complete documentation
            /// </param>
            /// <param name='commentPayload'>
            /// Optional comment for document entry, in UTF-8
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PutDocumentAsync(this IUSTERServicesAPI operations, string applicationId, string key, string language, string version, string startFile, int size, System.IO.Stream documentFilePayload = default(System.IO.Stream), System.IO.Stream commentPayload = default(System.IO.Stream), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PutDocumentWithHttpMessagesAsync(applicationId, key, language, version, startFile, size, documentFilePayload, commentPayload, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Get list of icons
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='resolution'>
            /// Optional resolution: 'x16' or 'x32'
            /// </param>
            public static IList<IconEntry> GetIcons(this IUSTERServicesAPI operations, string applicationId, System.DateTime? updatedAfter = default(System.DateTime?), string resolution = default(string))
            {
                return operations.GetIconsAsync(applicationId, updatedAfter, resolution).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get list of icons
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='resolution'>
            /// Optional resolution: 'x16' or 'x32'
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<IconEntry>> GetIconsAsync(this IUSTERServicesAPI operations, string applicationId, System.DateTime? updatedAfter = default(System.DateTime?), string resolution = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetIconsWithHttpMessagesAsync(applicationId, updatedAfter, resolution, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Delete icon
            /// </summary>
            /// <remarks>
            /// Deletes all icons, if no parameter is set, deletes icon with given key and resolution.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Optinal key
            /// </param>
            /// <param name='resolution'>
            /// Optinal resolution: 'x16' or 'x32'
            /// </param>
            public static void DeleteIcon(this IUSTERServicesAPI operations, string applicationId, string key = default(string), string resolution = default(string))
            {
                operations.DeleteIconAsync(applicationId, key, resolution).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Delete icon
            /// </summary>
            /// <remarks>
            /// Deletes all icons, if no parameter is set, deletes icon with given key and resolution.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Optinal key
            /// </param>
            /// <param name='resolution'>
            /// Optinal resolution: 'x16' or 'x32'
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task DeleteIconAsync(this IUSTERServicesAPI operations, string applicationId, string key = default(string), string resolution = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.DeleteIconWithHttpMessagesAsync(applicationId, key, resolution, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Gets icons packed in ZIP files
            /// </summary>
            /// <remarks>
            /// The icons are packed in groups of up to 20000 in single ZIP files.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='resolution'>
            /// Optional resolution: 'x16' or 'x32'
            /// </param>
            public static System.IO.Stream GetIconsPacked(this IUSTERServicesAPI operations, string applicationId, System.DateTime? updatedAfter = default(System.DateTime?), string resolution = default(string))
            {
                return operations.GetIconsPackedAsync(applicationId, updatedAfter, resolution).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Gets icons packed in ZIP files
            /// </summary>
            /// <remarks>
            /// The icons are packed in groups of up to 20000 in single ZIP files.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='resolution'>
            /// Optional resolution: 'x16' or 'x32'
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.IO.Stream> GetIconsPackedAsync(this IUSTERServicesAPI operations, string applicationId, System.DateTime? updatedAfter = default(System.DateTime?), string resolution = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.GetIconsPackedWithHttpMessagesAsync(applicationId, updatedAfter, resolution, null, cancellationToken).ConfigureAwait(false);
                _result.Request.Dispose();
                return _result.Body;
            }

            /// <summary>
            /// Get icon
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='resolution'>
            /// Resolution: 'x16' or 'x32'
            /// </param>
            public static System.IO.Stream GetIconFile(this IUSTERServicesAPI operations, string applicationId, string key, string resolution)
            {
                return operations.GetIconFileAsync(applicationId, key, resolution).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get icon
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='resolution'>
            /// Resolution: 'x16' or 'x32'
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.IO.Stream> GetIconFileAsync(this IUSTERServicesAPI operations, string applicationId, string key, string resolution, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.GetIconFileWithHttpMessagesAsync(applicationId, key, resolution, null, cancellationToken).ConfigureAwait(false);
                _result.Request.Dispose();
                return _result.Body;
            }

            /// <summary>
            /// Create or update icon
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='resolution'>
            /// Resolution: 'x16' or 'x32'
            /// </param>
            /// <param name='mediaType'>
            /// Mediatype (e.g. 'image/png')
            /// </param>
            /// <param name='size'>
            /// File size in bytes
            /// </param>
            /// <param name='filePayload'>
            /// PNG stream
            /// </param>
            /// <param name='comment'>
            /// Optional comment for icon entry, in UTF-8
            /// </param>
            public static void PutIcon(this IUSTERServicesAPI operations, string applicationId, string key, string resolution, string mediaType, int size, System.IO.Stream filePayload = default(System.IO.Stream), System.IO.Stream comment = default(System.IO.Stream))
            {
                operations.PutIconAsync(applicationId, key, resolution, mediaType, size, filePayload, comment).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Create or update icon
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='resolution'>
            /// Resolution: 'x16' or 'x32'
            /// </param>
            /// <param name='mediaType'>
            /// Mediatype (e.g. 'image/png')
            /// </param>
            /// <param name='size'>
            /// File size in bytes
            /// </param>
            /// <param name='filePayload'>
            /// PNG stream
            /// </param>
            /// <param name='comment'>
            /// Optional comment for icon entry, in UTF-8
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PutIconAsync(this IUSTERServicesAPI operations, string applicationId, string key, string resolution, string mediaType, int size, System.IO.Stream filePayload = default(System.IO.Stream), System.IO.Stream comment = default(System.IO.Stream), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PutIconWithHttpMessagesAsync(applicationId, key, resolution, mediaType, size, filePayload, comment, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Get list of applications with last modification time
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationIds'>
            /// Optional filter on applications: list of Ids separated by commas
            /// </param>
            public static IList<LastUpdates> GetLastUpdates(this IUSTERServicesAPI operations, string applicationIds = default(string))
            {
                return operations.GetLastUpdatesAsync(applicationIds).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get list of applications with last modification time
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationIds'>
            /// Optional filter on applications: list of Ids separated by commas
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<LastUpdates>> GetLastUpdatesAsync(this IUSTERServicesAPI operations, string applicationIds = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetLastUpdatesWithHttpMessagesAsync(applicationIds, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get all key-value-pairs for a application
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            public static IList<SettingPair> GetSettings(this IUSTERServicesAPI operations, string applicationId)
            {
                return operations.GetSettingsAsync(applicationId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get all key-value-pairs for a application
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<SettingPair>> GetSettingsAsync(this IUSTERServicesAPI operations, string applicationId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetSettingsWithHttpMessagesAsync(applicationId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Update all or a subset of key-value-pairs for a application
            /// </summary>
            /// <remarks>
            /// Specify an empty value for removing keys or only specify a subset of key-value-pairs to
            /// overwrite the existing entries.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='settingPairs'>
            /// Key-value-pairs to write
            /// </param>
            public static void PutSettings(this IUSTERServicesAPI operations, string applicationId, IList<SettingPair> settingPairs = default(IList<SettingPair>))
            {
                operations.PutSettingsAsync(applicationId, settingPairs).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Update all or a subset of key-value-pairs for a application
            /// </summary>
            /// <remarks>
            /// Specify an empty value for removing keys or only specify a subset of key-value-pairs to
            /// overwrite the existing entries.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='settingPairs'>
            /// Key-value-pairs to write
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PutSettingsAsync(this IUSTERServicesAPI operations, string applicationId, IList<SettingPair> settingPairs = default(IList<SettingPair>), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PutSettingsWithHttpMessagesAsync(applicationId, settingPairs, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Removes all settings or a specific key-value-pair
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Optional key for a specific key-value-pair to remove
            /// </param>
            public static void DeleteSettings(this IUSTERServicesAPI operations, string applicationId, string key = default(string))
            {
                operations.DeleteSettingsAsync(applicationId, key).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Removes all settings or a specific key-value-pair
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='key'>
            /// Optional key for a specific key-value-pair to remove
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task DeleteSettingsAsync(this IUSTERServicesAPI operations, string applicationId, string key = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.DeleteSettingsWithHttpMessagesAsync(applicationId, key, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Get translations for an application
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            public static IList<TranslationEntry> GetTranslations(this IUSTERServicesAPI operations, string applicationId, System.DateTime? updatedAfter = default(System.DateTime?))
            {
                return operations.GetTranslationsAsync(applicationId, updatedAfter).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get translations for an application
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<TranslationEntry>> GetTranslationsAsync(this IUSTERServicesAPI operations, string applicationId, System.DateTime? updatedAfter = default(System.DateTime?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetTranslationsWithHttpMessagesAsync(applicationId, updatedAfter, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Create or update translation entry
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='translationEntries'>
            /// Translation entries to write
            /// </param>
            public static void PutTranslations(this IUSTERServicesAPI operations, string applicationId, IList<TranslationEntry> translationEntries = default(IList<TranslationEntry>))
            {
                operations.PutTranslationsAsync(applicationId, translationEntries).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Create or update translation entry
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='translationEntries'>
            /// Translation entries to write
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PutTranslationsAsync(this IUSTERServicesAPI operations, string applicationId, IList<TranslationEntry> translationEntries = default(IList<TranslationEntry>), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PutTranslationsWithHttpMessagesAsync(applicationId, translationEntries, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Delete all translations of an application
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            public static void DeleteTranslations(this IUSTERServicesAPI operations, string applicationId)
            {
                operations.DeleteTranslationsAsync(applicationId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Delete all translations of an application
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task DeleteTranslationsAsync(this IUSTERServicesAPI operations, string applicationId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.DeleteTranslationsWithHttpMessagesAsync(applicationId, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Get translations with specified language
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            public static IList<TranslationEntry> GetTranslationsForLanguage(this IUSTERServicesAPI operations, string applicationId, string language, System.DateTime? updatedAfter = default(System.DateTime?))
            {
                return operations.GetTranslationsForLanguageAsync(applicationId, language, updatedAfter).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get translations with specified language
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='updatedAfter'>
            /// Optinal filter for date and time, (Format: Sortable ISO 8601 e.g.
            /// YYYY-MM-DD'T'hh:mm:ss'.'ffff'Z' in UTC/Zulu time)
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<TranslationEntry>> GetTranslationsForLanguageAsync(this IUSTERServicesAPI operations, string applicationId, string language, System.DateTime? updatedAfter = default(System.DateTime?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetTranslationsForLanguageWithHttpMessagesAsync(applicationId, language, updatedAfter, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get a translation entry
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            public static TranslationEntry GetTranslation(this IUSTERServicesAPI operations, string applicationId, string language, string key)
            {
                return operations.GetTranslationAsync(applicationId, language, key).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get a translation entry
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='language'>
            /// Language
            /// </param>
            /// <param name='key'>
            /// Key
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<TranslationEntry> GetTranslationAsync(this IUSTERServicesAPI operations, string applicationId, string language, string key, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetTranslationWithHttpMessagesAsync(applicationId, language, key, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get list of languages
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            public static IList<string> GetLanguages(this IUSTERServicesAPI operations, string applicationId)
            {
                return operations.GetLanguagesAsync(applicationId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get list of languages
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<IList<string>> GetLanguagesAsync(this IUSTERServicesAPI operations, string applicationId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetLanguagesWithHttpMessagesAsync(applicationId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get translation file
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            public static System.IO.Stream GetTranslationsFile(this IUSTERServicesAPI operations, string applicationId)
            {
                return operations.GetTranslationsFileAsync(applicationId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get translation file
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.IO.Stream> GetTranslationsFileAsync(this IUSTERServicesAPI operations, string applicationId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.GetTranslationsFileWithHttpMessagesAsync(applicationId, null, cancellationToken).ConfigureAwait(false);
                _result.Request.Dispose();
                return _result.Body;
            }

            /// <summary>
            /// If translations are not specified, they are infered on the server because of missing
            /// values in the file.
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='filePayload'>
            /// Translation file
            /// </param>
            public static void PostTranslationsFile(this IUSTERServicesAPI operations, string applicationId, System.IO.Stream filePayload = default(System.IO.Stream))
            {
                operations.PostTranslationsFileAsync(applicationId, filePayload).GetAwaiter().GetResult();
            }

            /// <summary>
            /// If translations are not specified, they are infered on the server because of missing
            /// values in the file.
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='applicationId'>
            /// Application Id
            /// </param>
            /// <param name='filePayload'>
            /// Translation file
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PostTranslationsFileAsync(this IUSTERServicesAPI operations, string applicationId, System.IO.Stream filePayload = default(System.IO.Stream), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PostTranslationsFileWithHttpMessagesAsync(applicationId, filePayload, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Get extended user information
            /// </summary>
            /// <remarks>
            /// Get extended user information of the current user
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static UserInfo GetMe(this IUSTERServicesAPI operations)
            {
                return operations.GetMeAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get extended user information
            /// </summary>
            /// <remarks>
            /// Get extended user information of the current user
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<UserInfo> GetMeAsync(this IUSTERServicesAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetMeWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Patch the display name of the current user
            /// </summary>
            /// <remarks>
            /// Change the display name of the current user
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='newDisplayName'>
            /// The new display name
            /// </param>
            public static void PatchDisplayName(this IUSTERServicesAPI operations, string newDisplayName = default(string))
            {
                operations.PatchDisplayNameAsync(newDisplayName).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Patch the display name of the current user
            /// </summary>
            /// <remarks>
            /// Change the display name of the current user
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='newDisplayName'>
            /// The new display name
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PatchDisplayNameAsync(this IUSTERServicesAPI operations, string newDisplayName = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PatchDisplayNameWithHttpMessagesAsync(newDisplayName, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// Check availability of API services
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static bool? GetIsAlive(this IUSTERServicesAPI operations)
            {
                return operations.GetIsAliveAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Check availability of API services
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<bool?> GetIsAliveAsync(this IUSTERServicesAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetIsAliveWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get UTC time from server
            /// </summary>
            /// <remarks>
            /// Get UTC time from server
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.DateTime? GetServerUtcTime(this IUSTERServicesAPI operations)
            {
                return operations.GetServerUtcTimeAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get UTC time from server
            /// </summary>
            /// <remarks>
            /// Get UTC time from server
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.DateTime?> GetServerUtcTimeAsync(this IUSTERServicesAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetServerUtcTimeWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get the API version number
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static string GetVersion(this IUSTERServicesAPI operations)
            {
                return operations.GetVersionAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get the API version number
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<string> GetVersionAsync(this IUSTERServicesAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetVersionWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Return all persons with a specified permission to this API service instance
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static string GetAuthorize(this IUSTERServicesAPI operations)
            {
                return operations.GetAuthorizeAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Return all persons with a specified permission to this API service instance
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<string> GetAuthorizeAsync(this IUSTERServicesAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetAuthorizeWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }
    }
}
