/*
 * Static helpers for Windows file-system work, built mostly on the ZetaLongPaths library. They
 * cover path string handling, attribute changes, deletion with retries, conditional copying of
 * files and folders, in-place text replacement, lock checks, size formatting and content
 * comparison. Copy requests go through the Copy overloads, which fill in defaults, to the main
 * Copy, which hands a file to CopyFile or a folder to CopyDirectory. CopyDirectory recurses and
 * calls CopyFile for each file found by the Win32-based GetFiles enumerator. Read-only flags are
 * cleared through RemoveReadOnlyAttribute and RemoveAttributesFromFile before deleting or
 * overwriting, because Windows refuses both on read-only files. The class holds no fields; every
 * member is static, acts directly on the disk and logs through Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EntLib5Logging;
using ZetaLongPaths;
using ZetaLongPaths.Native;
using FileAttributes = ZetaLongPaths.Native.FileAttributes;

namespace FileSystemHelper
{
    public class FileSystemHelper
    {
        //Returns an absolute file path
        public static string GetAbsoluteFilePath(string currentDirectory, string relativeFile)
        {
            // Absolute input is kept as given; relative input is joined to currentDirectory and
            // normalized, so "C:\work" with "..\cfg\a.xml" becomes "C:\cfg\a.xml".
            string absoluteFile = relativeFile;

            Log.Info("Relative File: " + relativeFile);

            if (!ZlpPathHelper.IsAbsolutePath(relativeFile))
            {
                absoluteFile = ZlpPathHelper.GetFullPath(ZlpPathHelper.Combine(currentDirectory, relativeFile));

                Log.Info("Absolute File: " + absoluteFile);
            }

            // The existence check applies to absolute and relative input alike, so callers get
            // either a path to an existing file or a plain Exception.
            if (!ZlpIOHelper.FileExists(absoluteFile))
            {
                throw new Exception(absoluteFile + " does not exist");
            }

            return absoluteFile;
        }

        public static string RemoveFirstSlash(string path)
        {
            string tempPath = path;
            // Only one leading backslash is stripped, so "\\server" becomes "\server"; forward
            // slashes and other characters are left as they are.
            if (path.StartsWith(@"\"))
            {
                tempPath = path.Remove(0, 1);
            }
            return tempPath;
        }

        public static string RemoveLastSlash(string path)
        {
            string tempPath = path;
            // One trailing backslash, as detected by HasLastSlash, is dropped; null or empty input
            // comes back unchanged.
            if (HasLastSlash(path))
            {
                tempPath = path.Remove(path.Length - 1);
            }
            return tempPath;
        }

        public static string GetLastDirectoryName(string path)
        {
            string lastDirectoryName = null;
            // Empty segments are discarded, so trailing or doubled backslashes do not matter:
            // "C:\a\b\" yields "b". Input with no segments, such as "" or "\\", yields null.
            string[] directories = path.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            if (directories.Length > 0)
            {
                lastDirectoryName = directories[directories.Length - 1];
            }

            return lastDirectoryName;
        }

        public static string ConvertToUNC(string machineName, string path)
        {
            // This form always builds the dollar (administrative share) style path.
            return ConvertToUNC(machineName, path, true);
        }

        public static string ConvertToUNC(string machineName, string path, bool replaceColonWithDollar)
        {
            // Every colon is replaced, not just the drive's: machine "srv" and "C:\data" give
            // "\\srv\C$\data", or "\\srv\C\data" when replaceColonWithDollar is false.
            string windowsPath = path.Replace(":", replaceColonWithDollar ? "$" : string.Empty);

            return @"\\" + machineName + @"\" + windowsPath;
        }

        public static bool IsPartOfPath(string path1, string path2)
        {
            // A null path2 never counts as containing path1, and path1 cannot start with a longer
            // string, so both cases return false before any splitting.
            if (path2 == null)
            {
                return false;
            }

            if (path1.Length < path2.Length)
            {
                return false;
            }

            bool result = false;

            // A case-insensitive prefix alone is not enough: path2's last segment must also equal
            // a whole segment of path1. "C:\a\bc\d" against "C:\a\b" passes the prefix test but
            // fails here, because no segment equals "b".
            if (path1.StartsWith(path2, StringComparison.OrdinalIgnoreCase))
            {
                Log.Info(path1 + " starts with " + path2);

                // An empty path2 passes StartsWith but gives a null last segment, which equals no
                // segment, so the result is false.
                string lastDirectoryName = GetLastDirectoryName(path2);

                Log.Info("lastDirectoryName=" + lastDirectoryName);

                string[] directories = path1.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string directory in directories)
                {
                    if (string.Compare(lastDirectoryName, directory, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Log.Info(lastDirectoryName + " equals " + directory);

                        result = true;
                        break;
                    }
                }

                Log.Info(path1 + " is " + (result ? string.Empty : "not ") + "part of " + path2);
            }

            return result;
        }

        //Returns the directory of the file, creating it if it does not exist
        public static string CreateDirectoryForFile(string filePath)
        {
            // The directory part of filePath is taken from ZetaLongPaths; a null result is turned
            // into an Exception naming the path.
            string directoryPath = ZlpPathHelper.GetDirectoryPathNameFromFilePath(filePath);
            if (directoryPath == null)
            {
                throw new Exception(string.Format("Failed to get directory name for path '{0}'", filePath));
            }

            // An existing directory is left alone, so the call can be repeated for several files
            // in the same folder.
            if (!ZlpIOHelper.DirectoryExists(directoryPath))
            {
                ZlpIOHelper.CreateDirectory(directoryPath);
            }

            return directoryPath;
        }

        public static void DeleteDirectory(string directory, bool recursive, bool removeReadOnlyAttribute)
        {
            int numberOfTimesTried = 0;
            // The loop runs until the directory is gone. Each pass first clears read-only flags on
            // files in the tree, because Windows will not delete read-only files.
            while (ZlpIOHelper.DirectoryExists(directory))
            {
                Exception ex = null;
                try
                {
                    RemoveReadOnlyAttribute(directory);
                    ZlpIOHelper.DeleteDirectory(directory, recursive);
                }
                catch (IOException e)
                {
                    ex = e;
                }
                catch (UnauthorizedAccessException e)
                {
                    ex = e;
                }

                // Only IOException and UnauthorizedAccessException are retried, with no pause
                // between attempts. The sixth failure, with the counter already at 5, is rethrown;
                // any other exception type escapes at once.
                if (ex != null)
                {
                    Log.Warn(string.Format("Failed to delete directory: {0}\r\n{1}", directory, ex));

                    if (numberOfTimesTried >= 5)
                    {
                        throw ex;
                    }

                    numberOfTimesTried++;
                }
            }
        }

        public static bool FileHasAttribute(string filePath, FileAttributes fileAttribute)
        {
            // A missing file throws FileNotFoundException instead of returning false.
            if (!ZlpIOHelper.FileExists(filePath))
            {
                throw new FileNotFoundException("Failed to determine if file has attributes.", filePath);
            }

            FileAttributes attributes = ZlpIOHelper.GetFileAttributes(filePath);
            // Every bit in fileAttribute must be set: asking for Readonly|Hidden on a file that is
            // only Readonly returns false.
            return (attributes & fileAttribute) == fileAttribute;
        }

        /// <summary>
        /// Returns true if the file has had all attributes removed, otherwise false.
        /// </summary>
        public static bool RemoveAttributesFromFile(string filePath, FileAttributes fileAttributes)
        {
            if (!ZlpIOHelper.FileExists(filePath))
            {
                throw new FileNotFoundException("Failed to remove attribute from file.", filePath);
            }

            FileAttributes attributes = ZlpIOHelper.GetFileAttributes(filePath);
            // Attributes change only when every requested bit is present; XOR then clears exactly
            // those bits and keeps the rest. If only some are set, nothing changes and false is
            // returned, e.g. when removing Readonly|Hidden from a file that is only Readonly.
            if ((attributes & fileAttributes) == fileAttributes)
            {
                ZlpIOHelper.SetFileAttributes(filePath, attributes ^ fileAttributes);
                return true;
            }

            return false;
        }

        public static bool RemoveReadOnlyAttribute(string path)
        {
            bool readOnlyAttributeRemoved = false;
            // For a directory, files are processed first and then each subdirectory recursively;
            // subdirectories are listed through System.IO rather than ZetaLongPaths.
            if (ZlpIOHelper.DirectoryExists(path))
            {
                //files in immediate directory
                string[] files = GetFiles(path, SearchOption.TopDirectoryOnly).ToArray();
                // ToArray runs the lazy GetFiles enumeration to the end, which also closes its
                // Win32 find handle before any attribute is changed.
                foreach (string file in files)
                {
                    // The conditional acts as an OR accumulator: once any file has its flag
                    // cleared the result stays true, and every remaining file is still visited.
                    readOnlyAttributeRemoved = RemoveAttributesFromFile(file, FileAttributes.Readonly) ? true : readOnlyAttributeRemoved;
                }

                //directories in immediate directory
                string[] directories = Directory.GetDirectories(path);
                foreach (string directory in directories)
                {
                    readOnlyAttributeRemoved = RemoveReadOnlyAttribute(directory) ? true : readOnlyAttributeRemoved;
                }
            }

            // A plain file path is handled here. The method returns true only if at least one file
            // actually lost its read-only flag.
            if (ZlpIOHelper.FileExists(path))
            {
                readOnlyAttributeRemoved = RemoveAttributesFromFile(path, FileAttributes.Readonly) ? true : readOnlyAttributeRemoved;
            }

            return readOnlyAttributeRemoved;
        }

        public static void AddReadOnlyAttribute(string filePath)
        {
            SetAttributesOnFile(filePath, FileAttributes.Readonly);
        }

        public static void SetAttributesOnFile(string filePath, FileAttributes fileAttributes)
        {
            if (!ZlpIOHelper.FileExists(filePath))
            {
                throw new FileNotFoundException("Failed to set attributes on file.", filePath);
            }

            FileAttributes attributes = ZlpIOHelper.GetFileAttributes(filePath);
            // The file is written only when some requested bit is missing; OR adds those bits and
            // keeps the existing attributes.
            if ((attributes & fileAttributes) != fileAttributes)
            {
                ZlpIOHelper.SetFileAttributes(filePath, attributes | fileAttributes);
            }
        }

        public static bool DeleteFile(string filePath)
        {
            int numberOfTimesTried = 0;
            bool readOnlyAttributeRemoved = false;

            // The loop runs while the file exists. Only UnauthorizedAccessException is retried,
            // and the sixth failure is rethrown; other errors propagate immediately, and a file
            // missing at the start returns false.
            while (ZlpIOHelper.FileExists(filePath))
            {
                try
                {
                    readOnlyAttributeRemoved = RemoveAttributesFromFile(filePath, FileAttributes.Readonly);
                    ZlpIOHelper.DeleteFile(filePath);
                }
                catch (UnauthorizedAccessException)
                {
                    if (numberOfTimesTried >= 5)
                    {
                        throw;
                    }

                    numberOfTimesTried++;
                }
            }
            // The value reflects the last pass only: whether that pass found the file read-only.
            return readOnlyAttributeRemoved;
        }

        /// <summary>
        /// Returns true if the readOnlyAttribute was removed, otherwise false
        /// </summary>
        public static bool CopyAsWriteableFile(string sourceFilePath, string destinationFilePath)
        {
            // The default CopyFile overwrites and skips all comparisons, so the destination is
            // always rewritten. The result says whether the new copy was read-only before it was
            // made writable.
            CopyFile(sourceFilePath, destinationFilePath);

            return RemoveReadOnlyAttribute(destinationFilePath);
        }

        public static void Copy(string source, string destination)
        {
            // An empty exclude list means every subdirectory is copied.
            Copy(source, destination, new string[] { });
        }

        public static void Copy(string source, string destination, string[] excludes)
        {
            // The defaults are no date, CRC or size check, overwrite of existing files, and the
            // folder structure kept.
            Copy(source, destination, excludes, false, true, false, false);
        }

        public static void Copy(string source, string destination, string[] excludes, bool compareDate, bool overwrite, bool compareCRC, bool flatten)
        {
            Copy(source, destination, excludes, compareDate, overwrite, compareCRC, flatten, false);
        }

        public static void Copy(string source, string destination, string[] excludes, bool compareDate, bool overwrite, bool compareCRC, bool flatten, bool compareSize)
        {
            // The source type picks the route. A file goes to CopyFile with destination as the
            // full target file path; a folder goes to CopyDirectory with destination as the target
            // folder. Excludes and flatten apply only to folders.
            bool sourceIsFile = ZlpIOHelper.FileExists(source);
            bool sourceIsDirectory = ZlpIOHelper.DirectoryExists(source);

            if (!sourceIsFile && !sourceIsDirectory)
            {
                throw new Exception("\"" + source + "\" does not exist.");
            }

            if (sourceIsFile)
            {
                CopyFile(source, destination, compareDate, overwrite, compareCRC, compareSize);
            }

            if (sourceIsDirectory)
            {
                CopyDirectory(source, destination, excludes, compareDate, overwrite, compareCRC, flatten, compareSize);
            }
        }

        public static void CopyFile(string source, string destination)
        {
            CopyFile(source, destination, false, true, false, false);
        }

        public static void CopyFile(string source, string destination, bool compareDate, bool overwrite, bool compareCRC)
        {
            CopyFile(source, destination, compareDate, overwrite, compareCRC, false);
        }

        public static void CopyFile(string source, string destination, bool compareDate, bool overwrite, bool compareCRC, bool compareSize)
        {
            // A copy is assumed necessary when no comparison is requested or the destination is
            // missing. Otherwise the enabled checks run in the order date, CRC, size, each only
            // while no difference has been found. With compareDate and compareSize, equal write
            // times leave copyFile false, and differing lengths then set it true.
            bool copyFile = (!compareDate && !compareCRC && !compareSize) | !ZlpIOHelper.FileExists(destination);
            if (compareDate && !copyFile)
            {
                bool dateCompare = AreLastFileWriteTimesEqual(source, destination);
                if (!dateCompare)
                {
                    Log.Info("Different Dates");
                }
                copyFile = !dateCompare;
            }
            if (compareCRC && !copyFile)
            {
                // The CRC check reads both files completely, so it is the costliest of the three.
                bool compareData = CRCCompare(source, destination);
                if (!compareData)
                {
                    Log.Info("Different CRC");
                }
                copyFile = !compareData;
            }
            if (compareSize && !copyFile)
            {
                bool sizeData = SizeCompare(source, destination);
                if (!sizeData)
                {
                    Log.Info("Different Size");
                }
                copyFile = !sizeData;
            }
            if (copyFile)
            {
                // Missing destination folders are created, so a deep target path can be written
                // directly.
                string directory = ZlpPathHelper.GetDirectoryPathNameFromFilePath(destination);
                if (!ZlpIOHelper.DirectoryExists(directory))
                {
                    ZlpIOHelper.CreateDirectory(directory);
                }

                // A read-only destination would make the overwrite fail, so its flag is cleared
                // first; this happens whatever overwrite is set to.
                if (ZlpIOHelper.FileExists(destination))
                {
                    RemoveReadOnlyAttribute(destination);
                }

                Log.Info("Copying " + source + " to " + destination);
                ZlpIOHelper.CopyFile(source, destination, overwrite);
            }
        }

        /// <summary>
        /// Finds and replaces contents of a file with parameters
        /// The default encoding is Encoding.Default and it uses ReadLine to replace the matched strings.
        /// </summary>
        /// <param name="file">The file's path to find and replace</param>
        /// <param name="stringToFind">The string which match and replace</param>
        /// <param name="stringToReplace">The string replace with</param>
        /// <param name="replaceLine">bool to control replacing the lines</param>
        /// <param name="caseSensitive">identify if the stringToFind is case sensitive or not</param>
        /// <param name="encoding">the encoding of the file, the default encoding is Encoding.Default</param>
        public static void FindAndReplace(string file, string stringToFind, string stringToReplace, bool replaceLine, bool caseSensitive, Encoding encoding = null)
        {
            string text = null;
            if (encoding == null)
            {
                encoding = Encoding.Default;
            }
            // The whole file is read into memory before the writer opens. This order is required,
            // because the StreamWriter below truncates the file when it opens.
            using (StreamReader reader = new StreamReader(file, encoding))
            {
                string line;
                // Each line is written back followed by Environment.NewLine. The saved file
                // therefore uses that line ending throughout and always ends with one, whatever
                // the original had.
                while ((line = reader.ReadLine()) != null)
                {
                    string findStringTempResult;
                    if (!caseSensitive)
                    {
                        // In case-insensitive mode the lowercased line is used only for matching;
                        // replacements are applied to the original line, keeping its casing.
                        findStringTempResult = line.ToLower();
                    }
                    else
                    {
                        findStringTempResult = line;
                    }

                    string findStringTemp;
                    if (!caseSensitive)
                    {
                        findStringTemp = stringToFind.ToLower();
                    }
                    else
                    {
                        findStringTemp = stringToFind;
                    }

                    // An empty stringToFind matches every line. With replaceLine, every line
                    // becomes stringToReplace; otherwise ReplaceMatches throws ArgumentException.
                    if (findStringTempResult.IndexOf(findStringTemp, StringComparison.Ordinal) >= 0)
                    {
                        // replaceLine swaps the entire line. Otherwise only the matched spans are
                        // replaced: they are located in the search copy and cut from the original
                        // line.
                        line = replaceLine ? stringToReplace : ReplaceMatches(line, findStringTempResult, findStringTemp, stringToReplace);
                    }
                    text += line + Environment.NewLine;
                }
            }

            using (StreamWriter writer = new StreamWriter(file, false, encoding))
            {
                // An empty source file leaves text null, and writing null produces an empty file.
                writer.Write(text);
            }
        }

        public static bool FileInUse(string path)
        {
            try
            {
                // Opening for read with FileShare.None fails while any other handle is open. Any
                // IOException counts as in use, including FileNotFoundException, which derives
                // from it, so a missing file reports true; UnauthorizedAccessException is not
                // caught.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        public static IEnumerable<string> GetFiles(string directory, SearchOption option)
        {
            WindowsAPI.WindowsAPI.WIN32_FIND_DATA findData;
            // Nothing touches the disk until enumeration starts, and the Win32 find handle stays
            // open until the enumerator finishes or is disposed. An invalid handle, such as one
            // for a missing directory, yields nothing instead of throwing.
            using (WindowsAPI.SafeFindHandle findHandle = WindowsAPI.WindowsAPI.FindFirstFile(directory + @"\*", out findData))
            {
                if (!findHandle.IsInvalid)
                {
                    do
                    {
                        if ((findData.FileAttributes & System.IO.FileAttributes.Directory) != 0)
                        {
                            // Directories are never returned. "." and ".." are skipped so the
                            // search does not recurse into the same or the parent folder, and real
                            // subdirectories are entered only for AllDirectories.
                            if (findData.FileName != "." && findData.FileName != ".." && option == SearchOption.AllDirectories)
                            {
                                string subDirectory = ZlpPathHelper.Combine(directory, findData.FileName);
                                foreach (string file in GetFiles(subDirectory, option))
                                {
                                    yield return file;
                                }
                            }

                            continue;
                        }

                        // Returned paths are built from the directory argument, so they are
                        // relative if that argument was relative.
                        yield return ZlpPathHelper.Combine(directory, findData.FileName);
                    } while (WindowsAPI.WindowsAPI.FindNextFile(findHandle, out findData));
                }
            }
        }

        public static bool IsFileLocked(string filePath)
        {
            try
            {
                if (!ZlpIOHelper.FileExists(filePath))
                {
                    return false;
                }

                // A missing file counts as unlocked. The read/write open uses FileStream's default
                // sharing and fails with IOException when another handle conflicts with it;
                // UnauthorizedAccessException, e.g. on a read-only file, is not caught.
                using (new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite)) { }
                return false;
            }
            catch (IOException ex)
            {
                Log.Info(ex.ToString());
                return true;
            }
        }

        public static string FormattedFileSize(Int64 fsize)
        {
            double fileSize = fsize;

            //Petabyte check
            if (fileSize > 0.95 * 0x4000000000000)
            {
                double petaByte = fileSize / 0x4000000000000;
                // {0:F} uses the current culture's default number of fixed-point digits.
                return string.Format("{0:F} {1}", petaByte, Resources.Strings.PB);
            }

            //Terabyte check
            if (fileSize > 0.95 * 0x10000000000)
            {
                double teraByte = fileSize / 0x10000000000;
                return string.Format("{0:F} {1}", teraByte, Resources.Strings.TB);
            }

            //Gigabyte check
            if (fileSize > 0.95 * 0x40000000)
            {
                double gigaByte = fileSize / 0x40000000;
                return string.Format("{0:F} {1}", gigaByte, Resources.Strings.GB);
            }

            //Megabyte check
            if (fileSize > 0.95 * 0x100000)
            {
                double megaByte = fileSize / 0x100000;
                return string.Format("{0:F} {1}", megaByte, Resources.Strings.MB);
            }

            // Below the megabyte threshold the kilobyte count is truncated and then raised by one
            // for any non-zero size. 5,000 bytes gives 4 + 1 = 5 KB, an exact 2,048 bytes gives 3
            // KB, and 0 bytes gives 0 KB.
            long kb = (long)(fileSize / 1024d);
            //Don't show that the file is 0 KB. Show that it is, 1 KB
            if (fileSize > 0)
            {
                kb++;
            }
            return string.Format("{0} {1}", kb, Resources.Strings.KB);
        }

        public static string GetParentDirectoryWithFile(string fileName)
        {
            // The upward search starts from the process's current directory.
            return GetParentDirectoryWithFile(Directory.GetCurrentDirectory(), fileName);
        }

        public static bool FilesAreEqual(string file1, string file2)
        {
            // Identical path strings count as equal without touching the disk, even if the file is
            // missing. The comparison is ordinal, so two spellings of the same file go on to a
            // content comparison.
            if (file1 == file2)
            {
                return true;
            }

            // If either file is missing, the result is false.
            if (!ZlpIOHelper.FileExists(file1) || !ZlpIOHelper.FileExists(file2))
            {
                return false;
            }

            using (var fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read))
            using (var fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read))
            {
                // Files of different lengths are judged unequal without reading any content.
                if (fs1.Length != fs2.Length)
                {
                    fs1.Close();
                    fs2.Close();

                    //Different sizes
                    return false;
                }

                int file1Byte;
                int file2Byte;
                do
                {
                    // Read one byte from each file.
                    file1Byte = fs1.ReadByte();
                    file2Byte = fs2.ReadByte();
                }
                while ((file1Byte == file2Byte) && (file1Byte != -1));

                fs1.Close();
                fs2.Close();

                return ((file1Byte - file2Byte) == 0);
            }
        }

        private static string GetParentDirectoryWithFile(string path, string fileName)
        {
            var dirInfo = new ZlpDirectoryInfo(path);
            // fileName is used as a search pattern, so wildcards also match. The first directory
            // on the way up that contains a match is returned.
            if (dirInfo.GetFiles(fileName, SearchOption.TopDirectoryOnly).Length > 0)
            {
                return path;
            }

            // The climb ends with null once the parent has no full name.
            if (string.IsNullOrEmpty(dirInfo.Parent.FullName))
            {
                return null;
            }

            return GetParentDirectoryWithFile(dirInfo.Parent.FullName, fileName);
        }

        private static bool CRCCompare(string source, string destination)
        {
            string sourceHash;
            string destinationHash;
            // Both files are open for reading at the same time. Equal CRC32 hashes are taken as
            // equal content and compared as hex strings, ignoring case.
            using (var sourceStream = new FileStream(source, FileMode.Open, FileAccess.Read))
            {
                using (var destinationStream = new FileStream(destination, FileMode.Open, FileAccess.Read))
                {
                    sourceHash = ComputeHash(sourceStream);
                    destinationHash = ComputeHash(destinationStream);
                    destinationStream.Close();
                }

                sourceStream.Close();
            }

            return string.Compare(sourceHash, destinationHash, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private static string ComputeHash(Stream stream)
        {
            using (var crc = new CRC32())
            {
                // BitConverter.ToString renders the hash bytes as dash-separated hex pairs such as
                // "1A-2B".
                var fileHash = BitConverter.ToString(crc.ComputeHash(stream));
                crc.Clear();
                return fileHash;
            }
        }

        private static void CopyDirectory(string source, string destination, string[] excludes, bool compareDate, bool overwrite, bool compareCrc, bool flatten, bool compareSize)
        {
            // The destination is created even when the source holds nothing, so empty source
            // folders still appear at the target.
            if (!ZlpIOHelper.DirectoryExists(destination))
            {
                ZlpIOHelper.CreateDirectory(destination);
            }

            //Immediate files
            foreach (string file in GetFiles(source, SearchOption.TopDirectoryOnly))
            {
                // Files keep their names and land directly in destination; excludes never filter
                // files.
                string newDestination = ZlpPathHelper.Combine(destination, ZlpPathHelper.GetFileNameFromFilePath(file));
                CopyFile(file, newDestination, compareDate, overwrite, compareCrc, compareSize);
            }

            //Sub directories
            foreach (ZlpDirectoryInfo dir in ZlpIOHelper.GetDirectories(source, "*"))
            {
                // A subdirectory whose full path exactly equals destination (ordinal comparison)
                // is skipped. This stops a copy into a folder inside the source from copying
                // itself.
                if (dir.FullName == destination)
                {
                    continue;
                }

                string path;
                // The relative name is cut from dir.FullName by length, which assumes FullName
                // begins with source exactly as passed. The extra character skips the separator
                // when source has no trailing backslash, so "C:\src" and "C:\src\bin" give "bin".
                if (HasLastSlash(source))
                {
                    path = dir.FullName.Substring(source.Length);
                }
                else
                {
                    path = dir.FullName.Substring(source.Length + 1);
                }

                //Directories/files to exclude
                bool exclude = false;
                if (excludes != null)
                {
                    foreach (string exclude1 in excludes)
                    {
                        // Each recursion passes the child as the new source, so path is always one
                        // directory name. Excludes are therefore case-sensitive prefixes of that
                        // name: "bin" excludes both "bin" and "binaries" at any depth.
                        if (!string.IsNullOrEmpty(exclude1) && path.StartsWith(exclude1))
                        {
                            exclude = true;
                            break;
                        }
                    }
                }

                if (!exclude)
                {
                    string newDestination = ZlpPathHelper.Combine(destination, path);
                    if (flatten)
                    {
                        // With flatten, every nested file goes straight into the top destination.
                        // Files with the same name from different folders then meet CopyFile's
                        // rules, one overwriting another when overwrite is true.
                        newDestination = destination;
                    }

                    CopyDirectory(ZlpPathHelper.Combine(source, path), newDestination, excludes, compareDate, overwrite, compareCrc, flatten, compareSize);
                }
            }
        }

        private static string ReplaceMatches(string line, string searchLine, string find, string replacement)
        {
            // find must not be empty, because an empty match would be found at the same index
            // forever.
            if (find.Length == 0)
            {
                throw new ArgumentException("String cannot be of zero length.", "find");
            }

            var result = new StringBuilder();
            int start = 0;
            int index;
            // Matches are found in searchLine but text is copied from line, so both must be the
            // same length. Matching is left to right and non-overlapping: "aaa" with find "aa" and
            // replacement "b" gives "ba"; line "Foo foo" with searchLine "foo foo", find "foo" and
            // "bar" gives "bar bar".
            while ((index = searchLine.IndexOf(find, start, StringComparison.Ordinal)) >= 0)
            {
                result.Append(line, start, index - start).Append(replacement);
                start = index + find.Length;
            }

            return result.Append(line, start, line.Length - start).ToString();
        }

        private static bool HasLastSlash(string path)
        {
            // This is true only when the last backslash is the final character, i.e. the path ends
            // with a backslash; null and empty give false.
            return !string.IsNullOrEmpty(path) && path.LastIndexOf(@"\", StringComparison.Ordinal) + 1 == path.Length;
        }

        private static bool AreLastFileWriteTimesEqual(string filePath1, string filePath2)
        {
            try
            {
                var sourceFile = new ZlpFileInfo(filePath1);
                var destinationFile = new ZlpFileInfo(filePath2);
                // The two write times must be exactly equal; any difference counts as changed.
                bool equal = sourceFile.LastWriteTime == destinationFile.LastWriteTime;
                if (!equal)
                {
                    Log.Info(sourceFile.LastWriteTime + " " + destinationFile.LastWriteTime);
                }
                return equal;
            }
            catch (Exception ex)
            {
                Log.Info(ex.ToString());
                // Failures are logged and rethrown with a bare throw, which keeps the original
                // stack trace, so the exception leaves CopyFile.
                throw;
            }
        }

        private static bool SizeCompare(string source, string destination)
        {
            var sourceFile = new ZlpFileInfo(source);
            var destinationFile = new ZlpFileInfo(destination);
            // Only the byte lengths are compared; no content is read.
            return sourceFile.Length == destinationFile.Length;
        }

    }
}
