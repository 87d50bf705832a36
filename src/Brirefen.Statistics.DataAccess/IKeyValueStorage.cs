/*
 * Asynchronous storage of values of type T under string keys. It offers single and batch insert,
 * read and delete, listing of all keys, a count, and an initialization step that reports success.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirefen.Statistics.DataAccess
{
    public interface IKeyValueStorage<T>
    {
        Task<bool> InitializeAsync();

        Task DeleteValueAsync(string key);

        Task DeleteValuesAsync(IEnumerable<string> keys);

        Task<IEnumerable<string>> GetAllKeysAsync();

        Task<T> GetValueAsync(string key);

        Task<IEnumerable<T>> GetValuesAsync(IEnumerable<string> keys);

        Task<int> CountAsync();

        Task InsertValueAsync(string key, T value);

        Task InsertValuesAsync(IDictionary<string, T> keyValuePairs);
    }
}
