/*
 * Holds a temporary file path and, on Dispose, deletes that file through
 * FileSystemHelper.DeleteFile unless DeleteFileOnDispose has been cleared.
 */
using System;
using System.Diagnostics;
using System.IO;
using EntLib5Logging;

namespace FileSystemHelper
{
    /// <summary>
    /// Temporary file that cleans up the actual file/directory on disposal.
    /// </summary>
    [DebuggerDisplay("{FilePath}")]
	public class TempFile : IDisposable
    {
        public TempFile()
        {
            // GetTempFileName creates an empty, uniquely named file on disk and returns its path.
            FilePath = Path.GetTempFileName();

            DeleteFileOnDispose = true;
        }

        public TempFile(string relativeFilePath, bool absolute = false)
        {
            if (absolute)
            {
                FilePath = relativeFilePath;
            }
            else
            {
                FilePath = Path.Combine(Path.GetTempPath(), relativeFilePath);

                // A relative path is placed under the temp folder and any leftover file there is
                // deleted first; an absolute path is used as given and nothing is deleted.
                FileSystemHelper.DeleteFile(FilePath);
            }

            DeleteFileOnDispose = true;
        }

        public string FilePath { get; internal set; }

        public bool DeleteFileOnDispose { get; set; }

        #region IDisposable Members

        public void Dispose()
        {
            if (DeleteFileOnDispose)
            {
                try
                {
                    // Failures are logged as warnings and swallowed, so deletion never makes
                    // Dispose throw.
                    FileSystemHelper.DeleteFile(FilePath);
                }
                catch (Exception ex)
                {
                    Log.Warn(string.Format("Failed to delete file: {0}\r\n{1}", FilePath, ex));
                }
            }
        }
        #endregion
        public override string ToString()
        {
            return FilePath;
        }
    }
}
