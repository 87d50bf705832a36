/*
 * Builds the SQLite-backed key-value storage of a type, using one database file per type in the
 * database directory.
 */
using System.IO;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using SQLite;

namespace Brirefen.Statistics.DataAccess
{
    /// <summary>
    /// Creates the key-value storage of a type: one SQLite database named after the type in the database directory.
    /// </summary>
    public class SqliteKeyValueStorageFactory : IKeyValueStorageFactory
    {
        private readonly IDatabaseDirectoryProvider databaseDirectoryProvider;
        private readonly IDataAccessExceptionLogger dataAccessExceptionLogger;
        private readonly ILoggerFactory loggerFactory;

        public SqliteKeyValueStorageFactory(IDatabaseDirectoryProvider databaseDirectoryProvider, IDataAccessExceptionLogger dataAccessExceptionLogger, ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));
            Guard.ArgumentNotNull(dataAccessExceptionLogger, nameof(dataAccessExceptionLogger));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.databaseDirectoryProvider = databaseDirectoryProvider;
            this.dataAccessExceptionLogger = dataAccessExceptionLogger;
            this.loggerFactory = loggerFactory;
        }

        public IKeyValueStorage<T> CreateKeyValueStorage<T>()
        {
            // Each call opens a new SQLiteAsyncConnection on the type's file and hands the
            // exception logger and logger factory to the storage.
            return new SqliteKeyValueStorage<T>(new SQLiteAsyncConnection(GetDatabasePath<T>()), dataAccessExceptionLogger, loggerFactory);
        }

        public bool Exists<T>()
        {
            // Checks only for the file on disk, without opening a connection.
            return File.Exists(GetDatabasePath<T>());
        }

        private string GetDatabasePath<T>()
        {
            // The file is the type's short Name plus .db3, so types are told apart only by Name.
            return Path.Combine(databaseDirectoryProvider.GetDatabaseDirectoryPath(), typeof(T).Name + ".db3");
        }
    }
}
