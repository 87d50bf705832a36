/*
 * Forwards each file and directory call directly to System.IO's static File and Directory methods,
 * adding no checks of its own.
 */
using System.IO;

namespace Brirefen.Statistics.Core.Wrappers
{
    public class FileSystemAccess : IFileSystemAccess
    {
        public bool DirectoryExists(string path) => Directory.Exists(path);

        public bool FileExists(string path) => File.Exists(path);

        public void DeleteDirectory(string path, bool recursive) => Directory.Delete(path, recursive);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        /// <summary>
        /// File.Create overwrites an existing file and returns an open stream that the caller must
        /// dispose.
        /// </summary>
        public Stream CreateFile(string path) => File.Create(path);

        public void DeleteFile(string path) => File.Delete(path);
    }
}
