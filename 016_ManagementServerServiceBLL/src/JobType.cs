/*
 * Job kinds numbered implicitly from Backup = 0 to BackupVerify = 10, so inserting a member shifts
 * every later value.
 */
namespace ManagementServer.Service.BLL
{
    public enum JobType : byte
    {
        Backup = 0,
        Restore,
        Copy,
        Import,
        DisasterRecovery,
        VirtualMachineFileLevelBackup,
        VirtualMachineReplicationBackup,
        VirtualMachineFileLevelRestore,
        ImageRestore,
        BackupRetention,
        BackupVerify
    }
}
