/*
 * Builds a JSON file storage for a type, placed in the database directory and named after the
 * type.
 */
using System.IO;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess
{
    /// <summary>
    /// Creates the JSON file storage of a type: files named after the type in the database directory.
    /// </summary>
    public class JsonFileStorageFactory : IJsonFileStorageFactory
    {
        private readonly IDatabaseDirectoryProvider databaseDirectoryProvider;
        private readonly IDataAccessExceptionLogger dataAccessExceptionLogger;

        public JsonFileStorageFactory(IDatabaseDirectoryProvider databaseDirectoryProvider, IDataAccessExceptionLogger dataAccessExceptionLogger)
        {
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));
            Guard.ArgumentNotNull(dataAccessExceptionLogger, nameof(dataAccessExceptionLogger));

            this.databaseDirectoryProvider = databaseDirectoryProvider;
            this.dataAccessExceptionLogger = dataAccessExceptionLogger;
        }

        /// <summary>
        /// The defaults give an unencrypted store keeping 30 days of backups. The path is the
        /// database directory plus the type's short Name and .json, and JsonFileStorage derives its
        /// batch file names and Backup folder from it. Two types with the same Name in different
        /// namespaces would therefore map to the same path.
        /// </summary>
        public IJsonFileStorage<T> CreateFileStorage<T>(bool encryptionEnabled = false, int daysToKeepBackup = 30)
        {
            string filePath = Path.Combine(databaseDirectoryProvider.GetDatabaseDirectoryPath(), typeof(T).Name + ".json");
            return new JsonFileStorage<T>(filePath, encryptionEnabled, daysToKeepBackup, dataAccessExceptionLogger);
        }
    }
}
