/*
 * File-level VM backup kinds: full 0, incremental 1, differential 2.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    public enum VirtualMachineFileLevelBackupType : byte
    {
        Full = 0,
        Incremental,
        Differential
    }
}
