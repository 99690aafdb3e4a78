/*
 * Concrete, memberless base for backup targets. Its KnownType list lets
 * VirtualMachineBackupJob.Destination carry the file-level, replication or VMware replication
 * subclasses.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineBackupDestination", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VirtualMachineFileLevelBackupDestination))]
    [KnownType(typeof(VirtualMachineReplicationBackupDestination))]
    [KnownType(typeof(VMwareVirtualMachineReplicationBackupDestination))]
    public class VirtualMachineBackupDestination
    {
    }
}
