/*
 * Replication backup job that adds how many recovery snapshots to keep, as a signed int with no
 * range check here.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineReplicationBackupJob : VirtualMachineBackupJob
    {
        [DataMember]
        public int KeepNumberOfRecoverySnapshots { get; set; }
    }
}
