namespace Brirefen.Statistics.Logging.Contract.Required
{
    /// <summary>
    /// Given by the platform: the folder in which the log file is written.
    /// </summary>
    public interface ILogDirectoryProvider
    {
        /// <summary>
        /// Asked again on every write, read and clear of the log.
        /// </summary>
        string GetLogDirectoryPath();
    }
}
