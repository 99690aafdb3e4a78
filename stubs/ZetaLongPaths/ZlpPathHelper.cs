// Stand-in for ZetaLongPaths.ZlpPathHelper (ZetaLongPaths library): path helpers its callers use, done
// through System.IO.Path.
using System.IO;

namespace ZetaLongPaths
{
    public static class ZlpPathHelper
    {
        public static string Combine(string path1, string path2) => Path.Combine(path1, path2);

        public static string GetDirectoryPathNameFromFilePath(string filePath) => Path.GetDirectoryName(filePath);

        public static string GetFileNameFromFilePath(string filePath) => Path.GetFileName(filePath);

        public static string GetFullPath(string path) => Path.GetFullPath(path);

        public static bool IsAbsolutePath(string path) => Path.IsPathRooted(path);
    }
}
