/*
 * Stores downloaded documents as extracted folders under a Documents directory inside the database
 * directory, one folder per key, language and version, and maps them back to file paths. The
 * constructor fixes that root and creates it if it is absent. Extraction, existence checks,
 * deletion and lookup all derive a document's folder through GetAbsoluteDocumentRootFolder, so
 * they agree on the same path. Extraction unzips a stream entry by entry. Lookup asks the
 * repository for the newest record in a language, with a fallback language. Deletion removes
 * folders concurrently.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Services.Documents
{
    public class DocumentService : IDocumentService, IDocumentWriterService
    {
        private const string DocumentsDirectory = @"Documents";

        /// <summary>
        /// Absolute root for every document folder, set once in the constructor and read by all
        /// path helpers.
        /// </summary>
        private readonly string documentsPath;
        private readonly ILogger logger;
        private readonly IDocumentRepository documentRepository;
        private readonly IFileSystemAccess fileSystemAccess;

        public DocumentService(ILoggerFactory loggerFactory, IDocumentRepository documentRepository, IDatabaseDirectoryProvider databaseDirectoryProvider,
        IFileSystemAccess fileSystemAccess)
        {
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Guard.ArgumentNotNull(documentRepository, nameof(documentRepository));
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));
            Guard.ArgumentNotNull(fileSystemAccess, nameof(fileSystemAccess));
            
            this.logger = loggerFactory.CreateLogger(GetType());
            this.documentRepository = documentRepository;
            this.fileSystemAccess = fileSystemAccess;
            
            var databaseDirectoryPath = databaseDirectoryProvider.GetDatabaseDirectoryPath();
            // The root is created up front so that per-document folders can later be made beneath
            // it.
            this.documentsPath = Path.Combine(databaseDirectoryPath, DocumentsDirectory);

            if (!this.fileSystemAccess.DirectoryExists(this.documentsPath))
            {
                this.fileSystemAccess.CreateDirectory(this.documentsPath);
            }
        }

        /// <summary>
        /// Unzips the archive into the document's own folder. Entries whose resolved path leaves
        /// that folder are logged and skipped rather than written. On any exception the whole
        /// folder is deleted recursively and the exception is rethrown, so DocumentExists will not
        /// report a partially extracted document.
        /// </summary>
        public async Task ExtractDocumentAsync(Document document, System.IO.Stream documentBinaryStream)
        {
            var path = this.GetAbsoluteDocumentRootFolder(document);
            this.logger.Info($"Extracting document to path '{path}'...");

            if (!this.fileSystemAccess.DirectoryExists(path))
            {
                this.fileSystemAccess.CreateDirectory(path);
            }

            try
            {
                using (var zipInputStream = new ZipInputStream(documentBinaryStream))
                {
                    // GetNextEntry returns null after the last entry, which ends the loop; the
                    // property pattern also binds the non-null entry.
                    while (zipInputStream.GetNextEntry() is { } entry)
                    {
                        // An entry named "img/logo.png" splits into directory "img" and file
                        // "logo.png"; a pure directory entry such as "img/" yields an empty file
                        // name, so it only creates the folder.
                        var directoryName = Path.GetDirectoryName(entry.Name);
                        var fileName = Path.GetFileName(entry.Name);

                        var directoryPath = path;
                        if (directoryName?.Length > 0)
                        {
                            directoryPath = Path.Combine(path, directoryName);
                            // Checked before any directory is created, so a name like "../x/a.txt"
                            // never makes folders outside the document root.
                            if (!IsWithinFolder(path, directoryPath))
                            {
                                this.logger.Warning($"Skipping archive entry '{entry.Name}' located outside of '{path}'");
                                continue;
                            }

                            this.fileSystemAccess.CreateDirectory(directoryPath);
                        }

                        if (!string.IsNullOrEmpty(fileName))
                        {
                            var filePath = Path.Combine(directoryPath, fileName);
                            // Rechecked on the full file path because root-level entries skip the
                            // directory check above.
                            if (!IsWithinFolder(path, filePath))
                            {
                                this.logger.Warning($"Skipping archive entry '{entry.Name}' located outside of '{path}'");
                                continue;
                            }

                            using var streamWriter = this.fileSystemAccess.CreateFile(filePath);
                            // Copies only the current entry's bytes, because the zip stream
                            // signals end of data at the end of each entry.
                            await CopyStreamAsync(zipInputStream, streamWriter).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch
            {
                this.logger.Warning($"Extraction of document to path '{path}' failed; removing incomplete folder");
                if (this.fileSystemAccess.DirectoryExists(path))
                {
                    this.fileSystemAccess.DeleteDirectory(path, true);
                }

                throw;
            }
        }

        /// <summary>
        /// Resolves both paths with GetFullPath, which collapses ".." segments, and trims trailing
        /// separators. It accepts the folder itself or anything beneath it. Appending the separator
        /// stops a sibling such as "FAQ_en_1.20" from matching the root "FAQ_en_1.2". The
        /// comparison is ordinal, so it is case-sensitive.
        /// </summary>
        private static bool IsWithinFolder(string folder, string candidatePath)
        {
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullPath = Path.GetFullPath(candidatePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(fullPath, root, System.StringComparison.Ordinal)
                || fullPath.StartsWith(root + Path.DirectorySeparatorChar, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Copies in 8192-byte chunks until ReadAsync returns 0, writing only the count actually
        /// read.
        /// </summary>
        private static async Task CopyStreamAsync(System.IO.Stream input, System.IO.Stream output)
        {
            var buffer = new byte[8192];
            int count;
            while ((count = await input.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
            {
                await output.WriteAsync(buffer, 0, count).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs DeleteDocument for every document on the thread pool at once and completes when all
        /// have finished; per-document errors are logged there and not thrown.
        /// </summary>
        public async Task DeleteDocumentsAsync(ICollection<Document> documents)
        {
            Guard.ArgumentNotNull(documents, nameof(documents));

            await Task.WhenAll(documents.Select(d => Task.Run(() => this.DeleteDocument(d)))).ConfigureAwait(false);
        }

        /// <summary>
        /// True when the document's folder exists; its contents are not checked.
        /// </summary>
        public bool DocumentExists(Document document)
        {
            var path = this.GetAbsoluteDocumentRootFolder(document);
            return this.fileSystemAccess.DirectoryExists(path);
        }

        /// <summary>
        /// A missing folder only logs a warning, and delete errors are logged and swallowed, so one
        /// failure does not fault the whole batch.
        /// </summary>
        private void DeleteDocument(Document document)
        { 
            var path = this.GetAbsoluteDocumentRootFolder(document);
            this.logger.Info($"Attempting to delete document '{path}'...");
            if (!this.fileSystemAccess.DirectoryExists(path))
            {
                this.logger.Warning($"Attempted to delete non-existing document '{path}'");
                return;
            }

            try
            {
                this.fileSystemAccess.DeleteDirectory(path, true);
                this.logger.Info($"Successfully deleted document '{path}'...");
            }
            catch (System.Exception ex)
            {
                this.logger.Exception(ex, $"Failed to delete document '{path}': {ex}");
            }
        }

        /// <summary>
        /// Looks up the newest repository record for the type's key in the requested language, then
        /// in the fallback language. If both lookups are empty it throws
        /// DocumentNotExistingException. The result carries absolute paths built from the same
        /// folder scheme that extraction uses.
        /// </summary>
        public async Task<T> GetLatestDocumentAsync<T>(string language, string fallbackLanguage)
            where T : StorageDocument, new()
        {
            this.logger.Info($"{nameof(GetLatestDocumentAsync)}<{typeof(T).Name}>(language: {language}, fallbackLanguage: {fallbackLanguage})");

            var key = ToKey<T>();
            var document = await this.documentRepository.GetLatestDocument(key, language).ConfigureAwait(false);

            if (document is null)
            {
                this.logger.Warning($"{nameof(GetLatestDocumentAsync)}<{typeof(T).Name}>(key: {key}, language: {language}) did not return any document; Using fallbackLanguage '{fallbackLanguage}'");
                document =  await this.documentRepository.GetLatestDocument(key, fallbackLanguage).ConfigureAwait(false);

                if (document is null)
                {
                    this.logger.Error($"{nameof(GetLatestDocumentAsync)}<{typeof(T).Name}>(key: {key}, fallbackLanguage: {fallbackLanguage}) did not return any document!");
                    throw new DocumentNotExistingException(key);
                }
            }
            
            // new System.Version throws if the stored version text does not parse; for example
            // "1.2" parses but "1.x" does not.
            var latestDocumentVersion = new T
            {
                Language = document.Language,
                Version = new System.Version(document.Version),
                StartFile = this.GetAbsoluteDocumentStartFile(document),
                RootPath = this.GetAbsoluteDocumentRootFolder(document),
                LastUpdate = document.LastUpdate
            };

            return latestDocumentVersion;
        }

        private string GetAbsoluteDocumentStartFile(Document document)
        {
            return Path.Combine(this.GetAbsoluteDocumentRootFolder(document), document.StartFile);
        }

        private string GetAbsoluteDocumentRootFolder(Document document)
        {
            return Path.Combine(this.documentsPath, GetDocumentDirectoryName(document));
        }

        /// <summary>
        /// Key_Language_Version: key FAQ, language en and version 1.2 give "FAQ_en_1.2".
        /// Extraction, lookup and deletion all rely on this name.
        /// </summary>
        private static string GetDocumentDirectoryName(Document document)
        {
            return $"{document.Key}_{document.Language}_{document.Version}";
        }

        /// <summary>
        /// Maps each supported document type to its repository key; any other StorageDocument type
        /// throws NotSupportedException.
        /// </summary>
        private static string ToKey<T>()
            where T : StorageDocument, new()
        {
            var type = typeof(T);
            if (type == typeof(LicenseAgreement))
            {
                return "LicenseAgreement";        
            }
                
            if (type == typeof(FaqDocument))
            {
                return "FAQ";
            }
                
            if (type == typeof(SamplePorgramm))
            {
                return "SampleProgram";
            }
                
            throw new System.NotSupportedException($"Document type '{type.Name}' is not supported.");
        }
    }
}
