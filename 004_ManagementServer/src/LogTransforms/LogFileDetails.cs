/*
 * One file entry from a job log: its message, optional timestamp, path, sequence number, size as
 * text and log type.
 */
using System;

namespace LogTransforms
{
    public class LogFileDetails
    {
        public string Message { get; set; }

        public DateTime? DateTimeStamp { get; set; }

        public string Path { get; set; }

        public int SequenceNo { get; set; }

        public string Size { get; set; }

        public JobLogType XmlLogType { get; set; }

        public long TimeStampFormat { get; set; }
    }
}
