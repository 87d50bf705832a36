/*
 * Implements a generic key-value store on a SQLite table of KeyValueEntity rows. Each value of T
 * is serialized to a JSON string with Newtonsoft.Json and read back by deserializing it.
 * Single-key operations map to sqlite-net find, insert-or-replace and delete calls, while the
 * batch insert and batch delete each run inside one transaction. InitializeAsync creates the table
 * that all other calls depend on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Newtonsoft.Json;
using SQLite;
using NotNullAttribute = System.Diagnostics.CodeAnalysis.NotNullAttribute;

namespace Brirefen.Statistics.DataAccess
{
    public class SqliteKeyValueStorage<T> : IKeyValueStorage<T>
    {
        private readonly SQLiteAsyncConnection connection;
        private readonly IDataAccessExceptionLogger dataAccessExceptionLogger;
        private readonly ILogger logger;

        public SqliteKeyValueStorage([NotNull] SQLiteAsyncConnection connection,
                                     [NotNull] IDataAccessExceptionLogger dataAccessExceptionLogger,
                                     [NotNull] ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(connection, nameof(connection));
            Guard.ArgumentNotNull(dataAccessExceptionLogger, nameof(dataAccessExceptionLogger));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.connection = connection;
            this.dataAccessExceptionLogger = dataAccessExceptionLogger;
            this.logger = loggerFactory.CreateLogger(GetType());
        }


        public async Task<bool> InitializeAsync()
        {
            try
            {
                await connection.CreateTableAsync<KeyValueEntity>().ConfigureAwait(false);
                return true;
            }
            catch (SQLiteException ex)
            {
                // A SQLite failure is logged twice, as a warning and through the data-access
                // exception logger, and is reported as false instead of being thrown.
                logger.Warning(ex.Message);
                dataAccessExceptionLogger.LogException(ex);
                return false;
            }
        }

        public async Task DeleteValueAsync(string key)
        {
            await connection.DeleteAsync<KeyValueEntity>(key).ConfigureAwait(false);
        }

        public async Task DeleteValuesAsync(IEnumerable<string> keys)
        {
            // All deletions share one transaction, so if one fails the batch is rolled back and no
            // key is removed.
            await connection.RunInTransactionAsync((SQLiteConnection transaction) =>
            {
                foreach (string key in keys)
                {
                    transaction.Delete<KeyValueEntity>(key);
                }
            }).ConfigureAwait(false);
        }

        public async Task<IEnumerable<string>> GetAllKeysAsync()
        {
            // Whole rows, values included, are loaded before the keys are projected; an empty
            // table gives an empty sequence.
            return (await connection.Table<KeyValueEntity>().ToArrayAsync().ConfigureAwait(false)).Select(x => x.Key);
        }

        public async Task<T> GetValueAsync(string key)
        {
            KeyValueEntity keyValueStorageEntity = await connection.FindAsync<KeyValueEntity>(key).ConfigureAwait(false);
            // A missing key gives default(T), which is null for reference types, rather than an
            // exception.
            return keyValueStorageEntity == null ? default(T) : JsonConvert.DeserializeObject<T>(keyValueStorageEntity.Value);
        }

        public async Task<IEnumerable<T>> GetValuesAsync(IEnumerable<string> keys)
        {
            var entities = await connection.Table<KeyValueEntity>().Where(x => keys.Contains(x.Key)).ToArrayAsync().ConfigureAwait(false);
            // Deserialization runs in parallel and ToArray forces it to finish here; without
            // AsOrdered, the result order need not follow the row order.
            return entities.AsParallel().Select(x => JsonConvert.DeserializeObject<T>(x.Value)).ToArray();
        }

        public async Task<int> CountAsync()
        {
            return await connection.Table<KeyValueEntity>().CountAsync().ConfigureAwait(false);
        }

        public async Task InsertValueAsync(string key, T value)
        {
            string json = JsonConvert.SerializeObject(value);
            var keyValueStorageEntity = new KeyValueEntity() { Key = key, Value = json };
            // A row that already has the same key is overwritten rather than rejected.
            await connection.InsertOrReplaceAsync(keyValueStorageEntity).ConfigureAwait(false);
        }

        public async Task InsertValuesAsync(IDictionary<string, T> keyValuePairs)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // The parallel query is lazy, so serialization actually happens when InsertAll
            // enumerates it inside the transaction.
            ParallelQuery<KeyValueEntity> entities = keyValuePairs.AsParallel().Select(x =>
                new KeyValueEntity(x.Key, JsonConvert.SerializeObject(x.Value))
            );

            await connection.RunInTransactionAsync((SQLiteConnection transaction) =>
            {
                transaction.InsertAll(entities, runInTransaction: true);
            }).ConfigureAwait(false);

            stopwatch.Stop();
            // The logged time covers serialization and the database write together.
            logger.Debug($"Inserted {keyValuePairs.Count} of type {typeof(T).Name} in {stopwatch.ElapsedMilliseconds}ms");
        }
    }
}
