/*
 * Job log kinds with explicit numbers from 0 to 11, so their values stay fixed if the members are
 * reordered. Unspecified is 0, the default value.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public enum JobLogType
    {
        Unspecified = 0,
        Backup = 1,
        Verify = 2,
        Restore = 3,
        Import = 4,
        Copy = 5,
        ImageBackup = 6,
        Groom = 7,
        ImageRestore = 8,
        VirtualMachineReplication = 9,
        VirtualMachineSingleFileRestorableBackup = 10,
        VirtualMachineSingleFileRestore = 11
    }
}
