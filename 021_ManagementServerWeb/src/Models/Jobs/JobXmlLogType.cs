/*
 * String codes for job log types. JobLogViewModel.JobLogTypeText switches on these exact values to
 * pick labels, so any code outside this set is logged as unknown and shown raw.
 */
namespace ManagementServer.Web.Models.Jobs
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
