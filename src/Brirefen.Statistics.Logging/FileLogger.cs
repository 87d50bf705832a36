/*
 * Appends every log call to log.txt in the provider's folder as one line of local time, level,
 * source and message, and reads or deletes that file for ILogFileReader. CreateLogger hands out
 * nested Logger objects that carry only the source name and forward each call to Write. A static
 * lock serializes writing, reading and clearing across all instances in the process. The file work
 * is done synchronously and returned as completed tasks.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Logging.Contract.Required;

namespace Brirefen.Statistics.Logging
{
    /// <summary>
    /// Writes every log line of the app into one log file and reads it back for the log page.
    /// </summary>
    public class FileLogger : ILoggerFactory, ILogFileReader
    {
        private const string LogFileName = "log.txt";
        private static readonly object fileLock = new object();
        private readonly ILogDirectoryProvider logDirectoryProvider;

        public FileLogger(ILogDirectoryProvider logDirectoryProvider)
        {
            Guard.ArgumentNotNull(logDirectoryProvider, nameof(logDirectoryProvider));
            this.logDirectoryProvider = logDirectoryProvider;
        }

        /// <summary>
        /// The provider is asked on every use, so the folder is never cached.
        /// </summary>
        private string LogFilePath => Path.Combine(logDirectoryProvider.GetLogDirectoryPath(), LogFileName);

        public ILogger CreateLogger(Type type)
        {
            Guard.ArgumentNotNull(type, nameof(type));
            // Uses type.Name without its namespace, so two types of the same name share one source
            // tag.
            return new Logger(this, type.Name);
        }

        public Task<string> ReadLogFileAsync()
        {
            lock (fileLock)
            {
                return Task.FromResult(File.Exists(LogFilePath) ? File.ReadAllText(LogFilePath) : string.Empty);
            }
        }

        public Task ClearLogFileAsync()
        {
            lock (fileLock)
            {
                // Deleting an absent file is no error; the next Write creates the file anew.
                File.Delete(LogFilePath);
            }

            return Task.CompletedTask;
        }

        private void Write(string level, string source, string message)
        {
            lock (fileLock)
            {
                // Needed because AppendAllText creates the file but not a missing folder.
                Directory.CreateDirectory(logDirectoryProvider.GetLogDirectoryPath());
                File.AppendAllText(LogFilePath, $"{DateTime.Now:O} {level} {source}: {message}{Environment.NewLine}");
            }
        }

        private class Logger : ILogger
        {
            private readonly FileLogger fileLogger;
            private readonly string source;

            public Logger(FileLogger fileLogger, string source)
            {
                this.fileLogger = fileLogger;
                this.source = source;
            }

            public void Debug(string message) => fileLogger.Write("DEBUG", source, message);

            public void Info(string message) => fileLogger.Write("INFO", source, message);

            public void Warning(string message) => fileLogger.Write("WARN", source, message);

            public void Error(string message) => fileLogger.Write("ERROR", source, message);

            /// <summary>
            /// With no message the line holds exception.ToString(); otherwise it holds the message,
            /// a line break, then the exception text.
            /// </summary>
            public void Exception(Exception exception, string message = null) =>
                fileLogger.Write("ERROR", source, string.IsNullOrEmpty(message) ? exception?.ToString() : message + Environment.NewLine + exception);
        }
    }
}
