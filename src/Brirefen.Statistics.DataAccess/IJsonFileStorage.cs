/*
 * Declares a typed store whose items are read and replaced as one whole list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirefen.Statistics.DataAccess
{
    public interface IJsonFileStorage<T>
    {
        bool IsCorrupted { get; }

        Task ClearCache();

        Task<IList<T>> GetAsync();

        Task SetAsync(IList<T> items);

        bool HasExistingFiles();
    }
}
