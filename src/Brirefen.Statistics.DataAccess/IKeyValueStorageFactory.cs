/*
 * Creates the key-value storage for a type and tells whether its store already exists.
 */
namespace Brirefen.Statistics.DataAccess
{
    public interface IKeyValueStorageFactory
    {
        IKeyValueStorage<T> CreateKeyValueStorage<T>();

        bool Exists<T>();
    }
}
