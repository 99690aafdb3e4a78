/*
 * Job kinds for history entries. The values are numbered implicitly from 0, so reordering the
 * members changes their numbers.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public enum JobHistoryJobType
    {
        Backup,
        Restore,
        Copy,
        Import,
        ImageBackup,
        VirtualMachineFileLevelBackup,
        VirtualMachineReplicationBackup,
        VirtualMachineFileLevelRestore
    }
}
