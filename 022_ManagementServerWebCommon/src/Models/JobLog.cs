/*
 * Data models for a job's log: a keyed log record holding a sequence of messages, each with a type
 * text, message text and timestamp.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class JobLog
    {
        [Key]
        public long JobLogId { get; set; }

        public IEnumerable<JobLogOutput> Messages { get; set; }
    }

    public class JobLogOutput
    {
        public string Type { get; set; }
        public string Message { get; set; }
        public System.DateTime Timestamp { get; set; }
    }
}
