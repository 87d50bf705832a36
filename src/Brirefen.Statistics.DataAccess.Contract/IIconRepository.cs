/*
 * Contract for IconEntry storage: bulk update, a full listing, and a lookup by application id and
 * key that returns Maybe, so absence is expressed as an empty Maybe instead of a null reference.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Brirefen.Statistics.Domain.ServicesApi.Models;

namespace Brirefen.Statistics.DataAccess.Contract
{
    public interface IIconRepository : IRepository
    {
        Task<int> UpdateIconsAsync(IEnumerable<IconEntry> icons);

        Task<IList<IconEntry>> GetAllIconsAsync();

        Task<Maybe<IconEntry>> GetIconEntryAsync(string applicationId, string key);
    }
}
