/*
 * Manages local copies of documents: writes a document from a binary stream, deletes a batch of
 * them and checks synchronously whether one exists.
 */
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.ServicesApi.Models;

namespace Brirefen.Statistics.Core.Services.Documents
{
    public interface IDocumentWriterService
    {
        Task ExtractDocumentAsync(Document document, System.IO.Stream documentBinaryStream);

        Task DeleteDocumentsAsync(ICollection<Document> documents);

        bool DocumentExists(Document document);
    }
}
