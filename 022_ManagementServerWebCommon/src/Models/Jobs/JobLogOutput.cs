/*
 * One log entry: a message with its type string and timestamp, listed by JobLog and
 * JobLogViewModel.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobLogOutput
    {
        public string Type { get; set; }
        public string Message { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
