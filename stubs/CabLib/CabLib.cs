// Stand-in for CabLib (cabinet compression/extraction; not served by the package registry): the members
// the project calls. A "cabinet" here is a ZIP archive; CompressFolder splits it into numbered parts of at
// most the given size (the "%d" of the name template), and ExtractFile reads a part with the parts that
// follow it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace CabLib
{
    public class Extract
    {
        public class kCabinetFileInfo
        {
            public string s_RelPath;
            public string s_FullPath;
            public int s32_FileSize;
        }

        public delegate bool delBeforeCopyFile(kCabinetFileInfo k_Info);

        /// <summary>Asked for each file; a file is extracted only when every handler returns true.</summary>
        public event delBeforeCopyFile evBeforeCopyFile;

        public void ExtractFile(string s_File, string s_Folder)
        {
            var data = new MemoryStream();
            foreach (var part in Compress.GetParts(s_File))
            {
                var bytes = File.ReadAllBytes(part);
                data.Write(bytes, 0, bytes.Length);
            }

            data.Position = 0;
            using (var archive = new ZipArchive(data, ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    var fullPath = Path.Combine(s_Folder, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                    var info = new kCabinetFileInfo { s_RelPath = entry.FullName, s_FullPath = fullPath, s32_FileSize = (int)entry.Length };
                    if (evBeforeCopyFile != null && !evBeforeCopyFile(info))
                    {
                        continue;
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                    entry.ExtractToFile(fullPath, true);
                }
            }
        }
    }

    public class Compress
    {
        public enum eCompress
        {
            e_CompressNone,
            e_CompressMSZIP,
            e_CompressMSLZX
        }

        public eCompress Compression { get; private set; } = eCompress.e_CompressMSZIP;

        public void SwitchCompression(eCompress e_Compress)
        {
            Compression = e_Compress;
        }

        /// <summary>
        /// Packs the files of s_Folder (matching s_Filter, "*" when null) into the cabinet s_CompressedFile,
        /// split into parts of at most s32_SplitSize bytes named by replacing "%d" with 1, 2, ...
        /// </summary>
        public void CompressFolder(string s_Folder, string s_CompressedFile, string s_Filter, bool b_Recursive, bool b_StoreFullPath, int s32_SplitSize)
        {
            var data = new MemoryStream();
            using (var archive = new ZipArchive(data, ZipArchiveMode.Create, true))
            {
                var level = Compression == eCompress.e_CompressNone ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
                foreach (var file in Directory.GetFiles(s_Folder, s_Filter ?? "*", b_Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    var name = b_StoreFullPath ? file.Substring(s_Folder.Length).TrimStart(Path.DirectorySeparatorChar, '/') : Path.GetFileName(file);
                    archive.CreateEntryFromFile(file, name.Replace(Path.DirectorySeparatorChar, '/'), level);
                }
            }

            var bytes = data.ToArray();
            var partSize = s32_SplitSize > 0 ? s32_SplitSize : bytes.Length;
            var number = 1;
            var offset = 0;
            do
            {
                var count = Math.Min(partSize, bytes.Length - offset);
                using (var part = File.Create(s_CompressedFile.Replace("%d", number.ToString())))
                {
                    part.Write(bytes, offset, count);
                }

                offset += count;
                number++;
            }
            while (offset < bytes.Length);
        }

        /// <summary>The given part and the parts numbered after it (NAME_1.CAB, NAME_2.CAB, ...).</summary>
        internal static List<string> GetParts(string firstPart)
        {
            var parts = new List<string> { firstPart };
            var match = Regex.Match(Path.GetFileName(firstPart), @"^(.*?)(\d+)(\.[^.]*)?$");
            if (match.Success)
            {
                var number = int.Parse(match.Groups[2].Value) + 1;
                string next;
                while (File.Exists(next = Path.Combine(Path.GetDirectoryName(firstPart), match.Groups[1].Value + number + match.Groups[3].Value)))
                {
                    parts.Add(next);
                    number++;
                }
            }

            return parts;
        }
    }
}
