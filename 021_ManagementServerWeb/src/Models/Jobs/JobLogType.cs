/*
 * Lists the kinds of job log. Unspecified comes first, so it has the value 0 and is the default
 * for an unset field.
 */
namespace ManagementServer.Web.Models.Jobs
{
    /// <summary>
    /// Enum defining job log types
    /// </summary>
    public enum JobLogType
    {
        Unspecified,
        Backup,
        Verify,
        Restore,
        Import,
        Copy,
        ImageBackup,
        Groom,
        ImageRestore,
        VirtualMachineReplication,
        VirtualMachineSingleFileRestorableBackup,
        VirtualMachineSingleFileRestore
    }
}
