/*
 * Creates typed stores, by default without encryption and keeping backups for thirty days.
 */
namespace Brirefen.Statistics.DataAccess
{
    public interface IJsonFileStorageFactory
    {
        IJsonFileStorage<T> CreateFileStorage<T>(bool encryptionEnabled = false, int daysToKeepBackup = 30);
    }
}
