/*
 * Replication target that names its host by Guid only; the VMware subclass adds a datastore, a
 * folder and a machine name.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineReplicationBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineReplicationBackupDestination : VirtualMachineBackupDestination
    {
        [DataMember]
        public Guid HypervisorId { get; set; }
    }
}
