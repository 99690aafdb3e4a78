/*
 * Puts System.IO's DirectoryInfo and FileInfo behind the IDirectoryInfo and IFileInfo interfaces.
 * Each wrapper passes its properties straight to the wrapped object, and each listing wraps every
 * child in a new wrapper.
 */
using System;
using System.IO;
using System.Linq;

namespace UnitWrappers.System.IO
{
    /// <summary>A folder, as PathFinder lists it.</summary>
    public interface IDirectoryInfo
    {
        bool Exists { get; }
        string Name { get; }
        string FullName { get; }
        DateTime LastWriteTime { get; }
        IDirectoryInfo[] GetDirectories();
        IFileInfo[] GetFiles(string searchPattern);
    }

    /// <summary>A file, as PathFinder lists it.</summary>
    public interface IFileInfo
    {
        string Name { get; }
        string FullName { get; }
        long Length { get; }
        DateTime LastWriteTime { get; }
    }

    public class DirectoryInfoWrap : IDirectoryInfo
    {
        private readonly DirectoryInfo directoryInfo;

        public DirectoryInfoWrap(DirectoryInfo directoryInfo)
        {
            this.directoryInfo = directoryInfo;
        }

        /// <summary>
        /// DirectoryInfo caches its state on first access, and no Refresh is exposed here, so
        /// Exists and LastWriteTime can stay stale for the life of one wrapper.
        /// </summary>
        public bool Exists => directoryInfo.Exists;
        public string Name => directoryInfo.Name;
        public string FullName => directoryInfo.FullName;
        public DateTime LastWriteTime => directoryInfo.LastWriteTime;

        public IDirectoryInfo[] GetDirectories()
        {
            // Lists only the immediate subfolders, building the whole array at once. A missing or
            // unreadable folder makes the call throw.
            return directoryInfo.GetDirectories().Select(d => (IDirectoryInfo)new DirectoryInfoWrap(d)).ToArray();
        }

        public IFileInfo[] GetFiles(string searchPattern)
        {
            // searchPattern takes the usual * and ? wildcards, for example "*.txt". Only this
            // folder's own files are matched, not those in subfolders.
            return directoryInfo.GetFiles(searchPattern).Select(f => (IFileInfo)new FileInfoWrap(f)).ToArray();
        }
    }

    public class FileInfoWrap : IFileInfo
    {
        private readonly FileInfo fileInfo;

        public FileInfoWrap(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        public string Name => fileInfo.Name;
        public string FullName => fileInfo.FullName;
        /// <summary>
        /// Throws FileNotFoundException if the file has gone since it was listed.
        /// </summary>
        public long Length => fileInfo.Length;
        public DateTime LastWriteTime => fileInfo.LastWriteTime;
    }
}
