/*
 * Stores a list of items as numbered JSON batch files of at most 500 items each, AES-encrypted
 * when asked, and keeps the last loaded or saved list in memory. GetAsync loads lazily through
 * Load and caches the result. SetAsync writes through Save and then replaces the cache, and
 * ClearCache makes the next GetAsync read the disk again. All three take the same AsyncLock, so on
 * one instance a load, a save and a cache reset never overlap. Save backs up the current files,
 * writes temporary files, deletes the old batches and renames the new ones into place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.DataAccess.Utils;
using Brirefen.Statistics.Helpers;
using Newtonsoft.Json;

namespace Brirefen.Statistics.DataAccess
{
    /// <summary>
    /// Keeps a list of <typeparamref name="T"/> cached in memory and on disk as JSON batch files, AES encrypted if asked.
    /// The files replaced on the first write of a day are kept as that day's backup for the given number of days.
    /// </summary>
    public class JsonFileStorage<T> : IJsonFileStorage<T>
    {
        /// <summary>
        /// Items per batch file: 1200 items give batches 0, 1 and 2 holding 500, 500 and 200.
        /// </summary>
        private const int BatchSize = 500;
        /// <summary>
        /// Backup parses the daily folder names back with this same format, so every folder under
        /// the backup directory has to follow it.
        /// </summary>
        private const string BackupDateFormat = "yyyyMMdd";
        private const string TempExtension = ".tmp";
        /// <summary>
        /// The key is the 32-byte SHA-256 hash of T's full name, so every storage of the same T
        /// shares it, and renaming or moving T makes files written before unreadable.
        /// </summary>
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(typeof(T).FullName));

        private readonly AsyncLock asyncLock = new AsyncLock();
        private readonly JsonSerializer serializer = JsonSerializer.CreateDefault();
        private readonly string filePath;
        private readonly bool encryptionEnabled;
        private readonly int daysToKeepBackup;
        private readonly IDataAccessExceptionLogger dataAccessExceptionLogger;
        /// <summary>
        /// Null until the first GetAsync or SetAsync, and again after ClearCache. Otherwise it is
        /// the very list handed out by GetAsync or passed to SetAsync, so changes callers make to
        /// that list show up here.
        /// </summary>
        private IList<T> cache;

        public JsonFileStorage(string filePath, bool encryptionEnabled, int daysToKeepBackup, IDataAccessExceptionLogger dataAccessExceptionLogger)
        {
            Guard.ArgumentNotNullOrEmpty(filePath, nameof(filePath));
            Guard.ArgumentNotNull(dataAccessExceptionLogger, nameof(dataAccessExceptionLogger));

            this.filePath = filePath;
            this.encryptionEnabled = encryptionEnabled;
            this.daysToKeepBackup = daysToKeepBackup;
            this.dataAccessExceptionLogger = dataAccessExceptionLogger;
        }

        public bool IsCorrupted { get; private set; }

        public async Task ClearCache()
        {
            await asyncLock.WaitAsync().ConfigureAwait(false);
            cache = null;
            asyncLock.Release();
        }

        /// <summary>
        /// A failed load is cached too: the empty list from Load comes back again without a retry
        /// until ClearCache or a successful SetAsync.
        /// </summary>
        public async Task<IList<T>> GetAsync()
        {
            await asyncLock.WaitAsync().ConfigureAwait(false);
            try
            {
                return cache ?? (cache = await Task.Run(() => Load()).ConfigureAwait(false));
            }
            finally { asyncLock.Release(); }
        }

        /// <summary>
        /// If Save throws, the exception reaches the caller while cache and IsCorrupted keep their
        /// old values; finally still releases the lock.
        /// </summary>
        public async Task SetAsync(IList<T> items)
        {
            Guard.ArgumentNotNull(items, nameof(items));
            await asyncLock.WaitAsync().ConfigureAwait(false);
            try
            {
                await Task.Run(() => Save(items)).ConfigureAwait(false);
                cache = items;
                IsCorrupted = false;
            }
            finally { asyncLock.Release(); }
        }

        /// <summary>
        /// Looks only at the disk, not at the cache, and takes no lock.
        /// </summary>
        public bool HasExistingFiles()
        {
            return JsonBatchFileHelper.GetExistingBatchFiles(filePath).Any();
        }

        private IList<T> Load()
        {
            try
            {
                var items = new List<T>();
                // Batches are ordered by numeric index, so Statistic.10.json follows
                // Statistic.9.json, which plain string order would not do.
                foreach (string file in JsonBatchFileHelper.GetExistingBatchFiles(filePath).OrderBy(GetBatchIndex))
                {
                    using (var reader = new JsonTextReader(new StreamReader(OpenRead(file))))
                    {
                        items.AddRange(serializer.Deserialize<List<T>>(reader));
                    }
                }

                IsCorrupted = false;
                return items;
            }
            catch (Exception ex)
            {
                // Any failure, whether an unreadable file, a wrong key or broken JSON, drops the
                // batches read so far and yields an empty list flagged as corrupted instead of an
                // exception.
                dataAccessExceptionLogger.LogException(ex);
                IsCorrupted = true;
                return new List<T>();
            }
        }

        private void Save(IList<T> items)
        {
            // The list is taken before anything is written, so the delete below removes only old
            // batches, including any numbered above the new count.
            IList<string> existingFiles = JsonBatchFileHelper.GetExistingBatchFiles(filePath);
            Backup(existingFiles);

            // The batches are written aside first, so that a failed write leaves the stored files as they were.
            int index = 0;
            // A do-while writes at least one file: an empty list leaves index at 1 and one file
            // holding an empty array.
            do
            {
                using (var writer = new StreamWriter(OpenWrite(JsonBatchFileHelper.CreateBatchFileName(filePath, index) + TempExtension)))
                {
                    serializer.Serialize(writer, items.Skip(index * BatchSize).Take(BatchSize));
                }
            }
            while (++index * BatchSize < items.Count);

            // Deleting first is needed because File.Move fails when its target exists.
            foreach (string file in existingFiles)
            {
                File.Delete(file);
            }

            for (int written = 0; written < index; written++)
            {
                string file = JsonBatchFileHelper.CreateBatchFileName(filePath, written);
                File.Move(file + TempExtension, file);
            }
        }

        private void Backup(IList<string> files)
        {
            // With no stored files nothing is copied, and old backups are not pruned either.
            if (!files.Any())
            {
                return;
            }

            // For data/Statistic.json, the backups go under data/Backup/Statistic, one folder per
            // day.
            string backupDirectory = Path.Combine(Path.GetDirectoryName(filePath), "Backup", Path.GetFileNameWithoutExtension(filePath));
            string todaysBackup = Path.Combine(backupDirectory, DateTime.Today.ToString(BackupDateFormat, CultureInfo.InvariantCulture));
            // Only the first save of a day copies, so each day's folder holds the files as they
            // stood before that day's first write.
            if (!Directory.Exists(todaysBackup))
            {
                Directory.CreateDirectory(todaysBackup);
                foreach (string file in files)
                {
                    File.Copy(file, Path.Combine(todaysBackup, Path.GetFileName(file)));
                }
            }

            foreach (string backup in Directory.GetDirectories(backupDirectory))
            {
                DateTime day = DateTime.ParseExact(Path.GetFileName(backup), BackupDateFormat, CultureInfo.InvariantCulture);
                // With daysToKeepBackup 30, a folder from 31 days ago (31 > 30) is deleted and one
                // from 30 days ago is kept.
                if ((DateTime.Today - day).TotalDays > daysToKeepBackup)
                {
                    Directory.Delete(backup, true);
                }
            }
        }

        private static int GetBatchIndex(string file)
        {
            // Takes the index between the last two dots: Statistic.12.json gives Statistic.12,
            // then .12, then 12.
            return int.Parse(Path.GetExtension(Path.GetFileNameWithoutExtension(file)).Substring(1), CultureInfo.InvariantCulture);
        }

        private Stream OpenRead(string file)
        {
            Stream stream = File.OpenRead(file);
            if (!encryptionEnabled)
            {
                return stream;
            }

            // The first 16 bytes, one AES block, are the IV that OpenWrite wrote in clear; the
            // rest is read through the decryptor.
            var iv = new byte[16];
            stream.Read(iv, 0, iv.Length);
            using (Aes aes = Aes.Create())
            {
                return new CryptoStream(stream, aes.CreateDecryptor(Key, iv), CryptoStreamMode.Read);
            }
        }

        private Stream OpenWrite(string file)
        {
            Stream stream = File.Create(file);
            if (!encryptionEnabled)
            {
                return stream;
            }

            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // The IV of this Aes instance goes in clear ahead of the ciphertext, and the
                // encryptor built from the same instance uses it, so OpenRead can take it back
                // from the head of the file.
                stream.Write(aes.IV, 0, aes.IV.Length);
                return new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write);
            }
        }
    }
}
