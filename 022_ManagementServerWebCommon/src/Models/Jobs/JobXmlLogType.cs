/*
 * String codes for job log types. JobLogViewModel.JobLogTypeText switches on them with exact
 * matching, so the values have to stay these precise lower-case strings, for example "drbackup"
 * for image backup.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobXmlLogType
    {
        public const string Backup = "backup";
        public const string Restore = "restore";
        public const string Copy = "copy";
        public const string VirtualMachineReplication = "replication";
        public const string VirtualMachineSingleFileRestorableBackup = "vmbackup";
        public const string VirtualMachineSingleFileRestore = "vmrestore";
        public const string Import = "import";
        public const string ImageBackup = "drbackup";
        public const string Retention = "retention";
    }
}
