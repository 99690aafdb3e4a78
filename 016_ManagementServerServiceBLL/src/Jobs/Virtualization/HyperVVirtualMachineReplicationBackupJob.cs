/*
 * Memberless Hyper-V variant of the replication backup job, registered as a known type on Job.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "HyperVVirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineReplicationBackupJob : VirtualMachineReplicationBackupJob
    {
    }
}
