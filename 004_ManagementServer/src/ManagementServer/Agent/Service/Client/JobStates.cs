/*
 * Holds one backup job's state as reported by the engine, along with values derived from it. These
 * include a trimmed name, the log file paths built from LogPath and JobIdHex, the start time in
 * UTC, and a JobType enum mapped from the job type text.
 */
using ALVONO;
using ManagementServer.Agent.Service.AgentService;
using System.IO;

namespace ManagementServer.Agent.Service.Client
{
    public class JobStates
    {
        public string JobId { get; set; }
        public string JobName { get; set; }
        /// <summary>
        /// Null or empty names are returned unchanged; any other name is trimmed, so " Nightly "
        /// becomes "Nightly".
        /// </summary>
        public string JobNameTrimmed
        {
            get
            {
                if (string.IsNullOrEmpty(JobName))
                {
                    return JobName;
                }
                return JobName.Trim();
            }
        }
        public int JobTypeInt { get; set; }
        public string JobTypeStr { get; set; }
        public string JobIdHex { get; set; }
        public string LogPath { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public bool Succeeded { get; set; }
        public bool Warnings { get; set; }
        public bool Errors { get; set; }

        /// <summary>
        /// Path.Combine throws when LogPath or JobIdHex is null. With LogPath "logs" and JobIdHex
        /// "1a", this gives "logs\1a" and a summary file "logs\1a.summary.xml".
        /// </summary>
        public string LogBaseFilePath { get { return Path.Combine(LogPath, JobIdHex); } }
        public string LogFilePath { get { return LogBaseFilePath + ".summary.xml"; } }
        /// <summary>
        /// The int StartTime is widened for LongToDateTime. ToUniversalTime treats an
        /// unspecified-kind result as local time.
        /// </summary>
        public System.DateTime StartDateTime { get { return BackupClientService.LongToDateTime(StartTime).ToUniversalTime(); } }
        /// <summary>
        /// The match is exact and case-sensitive. Any text not listed, including null or "restore",
        /// falls back to Backup.
        /// </summary>
        public JobType JobType
        {
            get
            {
                var jobType = JobType.Backup;
                switch (JobTypeStr)
                {
                    case "Backup":
                        jobType = JobType.Backup;
                        break;
                    case "Restore":
                        jobType = JobType.Restore;
                        break;
                    case "Copy":
                        jobType = JobType.Copy;
                        break;
                    case "DR Backup":
                        jobType = JobType.DisasterRecovery;
                        break;
                    case "VMReplication":
                        jobType = JobType.VirtualMachineReplicationBackup;
                        break;
                    case "VMBackupSFRB":
                        jobType = JobType.VirtualMachineFileLevelBackup;
                        break;
                    case "VMRestoreSFRB":
                        jobType = JobType.VirtualMachineFileLevelRestore;
                        break;

                }

                return jobType;
            }
        }
    }
}
