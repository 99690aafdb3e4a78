using System.IO;
using System.Reflection;
using ZetaLongPaths;

namespace OleDbHelper
{
    class FileHelper
    {
        /// <summary>
        /// If the file is does not exist, try to find the file in the executing assembly.
        /// </summary>
        public static string FindFile(string fileName)
        {
            var filePath = fileName;

            if (!ZetaLongPaths.ZlpIOHelper.FileExists(fileName))
            {
                // Try to find the file in the current directory
                var currentDirectory = ZlpPathHelper.GetDirectoryPathNameFromFilePath(Assembly.GetExecutingAssembly().Location);
                if (currentDirectory == null)
                {
                    throw new OleDbHelperException("Failed to get directory name");
                }
                filePath = ZlpPathHelper.Combine(currentDirectory, fileName);
            }

            if (!ZetaLongPaths.ZlpIOHelper.FileExists(filePath))
            {
                throw new OleDbHelperException("File not found: " + filePath);
            }

            return filePath;
        }
    }
}
