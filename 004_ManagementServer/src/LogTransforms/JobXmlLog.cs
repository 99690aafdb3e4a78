/*
 * Data holder for one job's parsed log: the summary content, the raw log bytes, the error,
 * warning, info and file entries with their counts, and the job and agent ids.
 */
using System.Collections.Generic;

namespace LogTransforms
{
    public class JobXmlLog
    {
        public string SummaryContent { get; set; }
        public List<LogError> Errors { get; set; }
        public byte[] Log { get; set; }
        public List<LogInfo> InfoMessages { get; set; }
        public List<LogWarning> Warnings { get; set; }
        public List<LogFileDetails> FileDetails { get; set; }
        public bool HasFileLog { get; set; }

        public int FilesCount { get; set; }
        public int ErrorsCount { get; set; }
        public int WarningsCount { get; set; }
        public int MessagesCount { get; set; }
        public long JobId { get; set; }

        public long AgentId { get; set; }
    }
}
