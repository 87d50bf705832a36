/*
 * Contract for Document storage: bulk update, lookup of the latest document for a key and
 * language, and cleanup in two steps, because GetObsoleteDocuments returns the collection type
 * DeleteDocuments takes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.ServicesApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IDocumentRepository : IRepository
    {
        Task<int> UpdateDocumentsAsync(ICollection<Document> documents);

        Task<Document> GetLatestDocument(string key, string language);

        Task<ICollection<Document>> GetObsoleteDocuments();

        Task DeleteDocuments(ICollection<Document> documents);
    }
}
