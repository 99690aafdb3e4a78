// Stand-in for ZetaLongPaths.ZlpFileInfo and ZlpDirectoryInfo (ZetaLongPaths library): the members its
// callers read, over System.IO.
using System;
using System.IO;
using System.Linq;

namespace ZetaLongPaths
{
    public class ZlpFileInfo
    {
        public ZlpFileInfo(string path)
        {
            FullName = path;
        }

        public string FullName { get; }

        public DateTime LastWriteTime => File.GetLastWriteTime(FullName);

        public long Length => new FileInfo(FullName).Length;
    }

    public class ZlpDirectoryInfo
    {
        public ZlpDirectoryInfo(string path)
        {
            FullName = path;
        }

        public string FullName { get; }

        /// <summary>The containing directory; its FullName is empty above a root.</summary>
        public ZlpDirectoryInfo Parent => new ZlpDirectoryInfo(Path.GetDirectoryName(FullName) ?? string.Empty);

        public ZlpFileInfo[] GetFiles(string pattern, SearchOption searchOption) =>
            Directory.GetFiles(FullName, pattern, searchOption).Select(f => new ZlpFileInfo(f)).ToArray();
    }
}
