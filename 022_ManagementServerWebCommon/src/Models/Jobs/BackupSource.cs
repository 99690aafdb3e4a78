/*
 * Describes one backup source entry: name, path, optional size and modified time, and its kind.
 */
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class BackupSource
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public long? SizeInBytes { get; set; }

        public DateTime? Modified { get; set; }

        public BackupSourceType Type { get; set; }
    }
}
