/*
 * Memberless Hyper-V variant of the file-level backup job. Job's KnownType list registers it for
 * deserialization.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "HyperVVirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelBackupJob : VirtualMachineFileLevelBackupJob
    {
    }
}
