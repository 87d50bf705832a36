/*
 * Path-based file and directory operations behind an interface; CreateFile hands back a Stream
 * that the caller must dispose.
 */
using System.IO;

namespace Brirefen.Statistics.Core.Wrappers
{
    public interface IFileSystemAccess
    {
        bool DirectoryExists(string path);

        bool FileExists(string path);

        void DeleteDirectory(string path, bool recursive);

        void CreateDirectory(string path);

        Stream CreateFile(string path);

        void DeleteFile(string path);
    }
}
