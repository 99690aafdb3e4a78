using System;
using System.Diagnostics;
using System.IO;
using EntLib5Logging;

namespace FileSystemHelper
{
    /// <summary>
    /// Temporary directory, created empty under the temp folder, that is deleted with its contents
    /// on disposal.
    /// </summary>
    [DebuggerDisplay("{DirectoryPath}")]
    public class TempDirectory : IDisposable
    {
        public TempDirectory()
        {
            DirectoryPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(DirectoryPath);
        }

        public string DirectoryPath { get; private set; }

        public void Dispose()
        {
            // Delete failures are logged and swallowed so that Dispose never throws, as TempFile does.
            try
            {
                if (Directory.Exists(DirectoryPath))
                {
                    Directory.Delete(DirectoryPath, true);
                }
            }
            catch (Exception ex)
            {
                Log.Warn(string.Format("Failed to delete directory: {0}\r\n{1}", DirectoryPath, ex));
            }
        }

        public override string ToString()
        {
            return DirectoryPath;
        }
    }
}
