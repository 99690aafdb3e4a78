// Stand-in for ZetaLongPaths.ZlpIOHelper (ZetaLongPaths library): the file and directory operations its
// callers use, done through System.IO.
using System.IO;
using System.Linq;

namespace ZetaLongPaths
{
    /// <summary>
    /// Calls System.IO directly, without the long-path Win32 calls ZetaLongPaths makes, so path
    /// length limits are those of System.IO.
    /// </summary>
    public static class ZlpIOHelper
    {
        public static bool FileExists(string filePath) => File.Exists(filePath);

        public static bool DirectoryExists(string directoryPath) => Directory.Exists(directoryPath);

        public static void CreateDirectory(string directoryPath) => Directory.CreateDirectory(directoryPath);

        public static void DeleteDirectory(string directoryPath, bool recursive) => Directory.Delete(directoryPath, recursive);

        public static void DeleteFile(string filePath) => File.Delete(filePath);

        public static void CopyFile(string sourceFilePath, string destinationFilePath, bool overwriteExisting) =>
            File.Copy(sourceFilePath, destinationFilePath, overwriteExisting);

        public static ZlpDirectoryInfo[] GetDirectories(string directoryPath, string pattern) =>
            Directory.GetDirectories(directoryPath, pattern).Select(d => new ZlpDirectoryInfo(d)).ToArray();

        public static Native.FileAttributes GetFileAttributes(string filePath) => (Native.FileAttributes)File.GetAttributes(filePath);

        public static void SetFileAttributes(string filePath, Native.FileAttributes attributes) =>
            File.SetAttributes(filePath, (System.IO.FileAttributes)attributes);
    }
}
