/*
 * Lists job kinds. With no explicit values, Backup is 0 and the default, and reordering members
 * changes their numeric values.
 */
namespace ManagementServer.Web.Models.Jobs
{
    /// <summary>
    /// Enum describing job types
    /// </summary>
    public enum JobType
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
