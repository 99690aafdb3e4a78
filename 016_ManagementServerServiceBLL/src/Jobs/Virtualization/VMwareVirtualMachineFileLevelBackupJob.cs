/*
 * Memberless VMware variant of the file-level backup job. Job's KnownType list registers it for
 * deserialization.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareVirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelBackupJob : VirtualMachineFileLevelBackupJob
    {
    }
}
