/*
 * Brings the local document store up to date with the web service. The public UpdateDocumentsAsync
 * compares the server's document date with the last recorded sync and fetches the documents
 * changed since then. It downloads and extracts in parallel only those whose folders are missing.
 * It then saves the new list, removes obsolete documents and stamps the sync time. The stamp
 * advances only when every download succeeds, so a partial run is fetched again next time. Folders
 * already extracted in that run are skipped by the existence check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Services.Documents
{
    public class DocumentSyncService : IDocumentSyncService
    {
        private readonly IServicesWebService servicesWebService;
        private readonly IDataSyncRepository dataSyncRepository;
        private readonly IDocumentRepository documentRepository;
        private readonly IDocumentWriterService documentService;
        private readonly IDateTime dateTime;
        private readonly ILogger logger;

        public DocumentSyncService(
            IServicesWebService servicesWebService,
            IDataSyncRepository dataSyncRepository,
            IDocumentRepository documentRepository,
            IDocumentWriterService documentService,
            IDateTime dateTime,
            ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(servicesWebService, nameof(servicesWebService));
            Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));
            Guard.ArgumentNotNull(documentRepository, nameof(documentRepository));
            Guard.ArgumentNotNull(documentService, nameof(documentService));
            Guard.ArgumentNotNull(dateTime, nameof(dateTime));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.servicesWebService = servicesWebService;
            this.dataSyncRepository = dataSyncRepository;
            this.documentRepository = documentRepository;
            this.documentService = documentService;
            this.dateTime = dateTime;
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// A null or default server date returns false without contacting the server. A server date
        /// on or before the last sync value, after GetDateWithoutTime, returns true at once with
        /// nothing downloaded.
        /// </summary>
        public async Task<bool> UpdateDocumentsAsync(DateTime? applicationDocumentUpdateDate)
        {
            var dataSyncSettings = await this.dataSyncRepository.GetDataSyncMetadataAsync().ConfigureAwait(false);
            var lastDocumentSynchronizationDate = dataSyncSettings.LastDocumentSynchronization.GetDateWithoutTime();

            var updateSuccessful = false;
            if (applicationDocumentUpdateDate != default(DateTime) && applicationDocumentUpdateDate.HasValue)
            {
                if (applicationDocumentUpdateDate <= lastDocumentSynchronizationDate)
                {
                    this.logger.Info($"No new application documents available(ServerDate = {applicationDocumentUpdateDate:dd.MM.yyyy}, LastSync= {lastDocumentSynchronizationDate:dd.MM.yyyy})");
                    return true;
                }

                this.logger.Debug($"Update documents with timestamp '{lastDocumentSynchronizationDate.ToString("d", CultureInfo.InvariantCulture)}'.");
                var stopwatch = new Stopwatch();
                stopwatch.Start();
                var documentsResult = await this.servicesWebService.GetAllDocumentsAsync(lastDocumentSynchronizationDate).ConfigureAwait(false);

                if (await this.UpdateDocumentsAsync(documentsResult).ConfigureAwait(false))
                {
                    // Stamped with the current UTC time only after a fully successful update;
                    // otherwise the old value stays and the next call requests the same range.
                    await this.dataSyncRepository.UpdateDataSyncMetadataAsync(
                        x => x.LastDocumentSynchronization = this.dateTime.UtcNow).ConfigureAwait(false);
                    updateSuccessful = true;
                }

                stopwatch.Stop();
                this.logger.Debug($"Update documents finished in {stopwatch.ElapsedMilliseconds}ms. (successful = {updateSuccessful})");
            }

            return updateSuccessful;
        }

        /// <summary>
        /// Returns false when the list request failed or any download failed. An empty payload
        /// makes All true, so the empty list is still saved and obsolete documents are purged.
        /// </summary>
        private async Task<bool> UpdateDocumentsAsync(HttpRequestResult<IList<Document>> httpResult)
        {
            bool result;
            if (httpResult.State == EHttpRequestState.Success)
            {
                var documents = httpResult.Payload;

                this.logger.Debug($"Start download of '{documents.Count}' documents");
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // Documents whose folder already exists are skipped and the rest download
                // concurrently. An exception thrown during extraction propagates out of WhenAll
                // instead of becoming false.
                var documentResults = await Task.WhenAll(
                    documents.Where(this.DocumentNotExists).Select(this.GetDocumentAsync)).ConfigureAwait(false);

                var allDownloadsSuccessful = documentResults.All(c => c);
                stopwatch.Stop();
                this.logger.Debug($"Download documents finished in {stopwatch.ElapsedMilliseconds}ms.");

                if (allDownloadsSuccessful)
                {
                    // Records are written only after every needed folder was extracted, or was
                    // already present.
                    await this.documentRepository.UpdateDocumentsAsync(documents).ConfigureAwait(false);
                    
                    // Obsolete folders are removed from disk before their repository records,
                    // using the list read after the update.
                    var oldDocuments = await this.documentRepository.GetObsoleteDocuments().ConfigureAwait(false);
                    await this.documentService.DeleteDocumentsAsync(oldDocuments).ConfigureAwait(false);
                    await this.documentRepository.DeleteDocuments(oldDocuments).ConfigureAwait(false);
                }
                
                result = allDownloadsSuccessful;
            }
            else
            {
                this.logger.Warning("Could not retrieve documents from web service.");
                result = false;
            }
            
            return result;
        }

        private bool DocumentNotExists(Document document)
        {
            return !this.documentService.DocumentExists(document);
        }

        /// <summary>
        /// Downloads one archive and extracts it. A failed request logs a warning and returns
        /// false, while extraction failures throw.
        /// </summary>
        private async Task<bool> GetDocumentAsync(Document document)
        {
            this.logger.Info($"{nameof(this.GetDocumentAsync)}: {$"api/v1/documents/{document.ApplicationId}/{document.Key}/{document.Language}/{document.Version}"}");
            var result = await this.servicesWebService.GetDocumentAsync(document).ConfigureAwait(false);
            if (result.State == EHttpRequestState.Success)
            {
                await this.documentService.ExtractDocumentAsync(document, result.Payload.Body).ConfigureAwait(false);
                return true;
            }
            
            this.logger.Warning("Could not retrieve document from web service.");
            return false;
        }
    }
}
