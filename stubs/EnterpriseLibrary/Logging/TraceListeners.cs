// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners):
// the flat-file listener and the isolated-storage listener with its repository.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    /// <summary>Appends each entry, formatted and framed by the header and footer lines, to a text file.</summary>
    public class FlatFileTraceListener : TraceListener
    {
        private readonly string fileName;
        private readonly string header;
        private readonly string footer;
        private readonly TextFormatter formatter;

        public FlatFileTraceListener(string fileName, string header, string footer, TextFormatter formatter)
        {
            this.fileName = fileName;
            this.header = header;
            this.footer = footer;
            this.formatter = formatter ?? new TextFormatter();
            var directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// The listener's Filter is never consulted here, so every entry is written. The library's
        /// flat-file listener writes the header, entry and footer only when its Filter is null or
        /// lets the entry through.
        /// </summary>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            var log = data as LogEntry;
            var text = new StringBuilder();
            if (!string.IsNullOrEmpty(header))
            {
                text.AppendLine(header);
            }
            text.AppendLine(log != null ? formatter.Format(log) : Convert.ToString(data));
            if (!string.IsNullOrEmpty(footer))
            {
                text.AppendLine(footer);
            }
            Write(text.ToString());
        }

        public override void Write(string message)
        {
            lock (this)
            {
                // Each write opens the file, appends and closes it again. The library's listener
                // instead keeps one writer open on the file until it is disposed, so here other
                // processes can touch the file between writes.
                File.AppendAllText(fileName, message);
            }
        }

        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }
    }

    /// <summary>Hands each entry to an isolated-storage repository.</summary>
    public class IsolatedStorageTraceListener : TraceListener
    {
        private readonly IsolatedStorageLogEntryRepository repository;

        public IsolatedStorageTraceListener(IsolatedStorageLogEntryRepository repository)
        {
            this.repository = repository;
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            var log = data as LogEntry ?? new LogEntry { Message = Convert.ToString(data), EventId = id };
            repository.Add(log);
        }

        public override void Write(string message)
        {
            repository.Add(new LogEntry { Message = message });
        }

        public override void WriteLine(string message)
        {
            Write(message);
        }
    }

    /// <summary>
    /// Keeps formatted entries in a file named after the repository in the user's isolated storage folder
    /// (LocalApplicationData/IsolatedStorage); when the file grows past the size limit the oldest entries are dropped.
    /// </summary>
    public class IsolatedStorageLogEntryRepository
    {
        private const string Separator = "----------------------------------------";
        private static readonly object SyncRoot = new object();
        private readonly int maxSizeInKilobytes;
        private readonly TextFormatter formatter = new TextFormatter();

        public IsolatedStorageLogEntryRepository(string repositoryName, int maxSizeInKilobytes)
        {
            this.maxSizeInKilobytes = maxSizeInKilobytes;
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IsolatedStorage");
            FileName = Path.Combine(folder, repositoryName + ".log");
        }

        private readonly string FileName;

        public void Add(LogEntry entry)
        {
            lock (SyncRoot)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.AppendAllText(FileName, formatter.Format(entry) + Environment.NewLine + Separator + Environment.NewLine);
                long limit = maxSizeInKilobytes * 1024L;
                if (new FileInfo(FileName).Length > limit)
                {
                    var text = File.ReadAllText(FileName);
                    int start = text.IndexOf(Separator + Environment.NewLine, text.Length - (int)Math.Min(limit, text.Length), StringComparison.Ordinal);
                    File.WriteAllText(FileName, start < 0 ? string.Empty : text.Substring(start + Separator.Length + Environment.NewLine.Length));
                }
            }
        }
    }
}
