/*
 * Handles single-key reads and writes on an INI file. Each call loads every line, finds the key by
 * a linear scan that tracks whether it is inside the wanted section, and a write edits that list
 * and rewrites the whole file. Nothing is cached between calls, so changes made to the file
 * between calls are picked up, and a missing file reads as empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BackupClient.Oem
{
    /// <summary>
    /// Reads and writes keys of an INI file ([section] lines followed by key=value lines); a write creates the file,
    /// the section or the key as needed and keeps every other line.
    /// </summary>
    public class IniReader
    {
        private readonly string fileName;

        public IniReader(string fileName)
        {
            this.fileName = fileName;
        }

        public string ReadString(string section, string key, string defaultValue)
        {
            var lines = ReadLines();
            var index = FindKey(lines, section, key);
            // Returns the trimmed text after the first '='; for the line "Path = a=b " the result
            // is "a=b". A missing file, section or key gives defaultValue.
            return index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public void Write(string section, string key, int value)
        {
            Write(section, key, value.ToString());
        }

        public void Write(string section, string key, string value)
        {
            var lines = ReadLines();
            var index = FindKey(lines, section, key);
            if (index >= 0)
            {
                // The line is rebuilt from the caller's key text, so the original spacing and key
                // casing are replaced.
                lines[index] = key + "=" + value;
            }
            else
            {
                var sectionIndex = lines.FindIndex(l => IsSection(l, section));
                if (sectionIndex < 0)
                {
                    // A missing section is appended at the end of the file, and the key then goes
                    // on the next line.
                    lines.Add("[" + section + "]");
                    sectionIndex = lines.Count - 1;
                }
                // New keys go directly under the header, so two new keys written one after the
                // other end up in reverse order.
                lines.Insert(sectionIndex + 1, key + "=" + value);
            }
            File.WriteAllLines(fileName, lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(fileName) ? File.ReadAllLines(fileName).ToList() : new List<string>();
        }

        private static bool IsSection(string line, string section)
        {
            return string.Equals(line.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            var inSection = false;
            for (var i = 0; i < lines.Count; i++)
            {
                var line = lines[i].Trim();
                // Any line starting with '[' switches sections. Keys above the first header are
                // never matched because inSection starts false, and the first matching key wins.
                if (line.StartsWith("["))
                {
                    inSection = IsSection(line, section);
                }
                else if (inSection && line.Contains("=") &&
                         string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
