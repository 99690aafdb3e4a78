/*
 * Memberless VMware variant of the replication backup job. Job's KnownType list registers it for
 * deserialization.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareVirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineReplicationBackupJob : VirtualMachineReplicationBackupJob
    {
    }
}
