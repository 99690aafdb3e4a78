/*
 * Abstract backup job that binds a source virtual machine to a destination. Both are typed as base
 * classes, so any registered subclass fits.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineBackupJob", Namespace = "http://alsanix/managementserver")]
    public abstract class VirtualMachineBackupJob : BackupJob
    {
        [DataMember]
        public VirtualMachine Source { get; set; }

        [DataMember]
        public VirtualMachineBackupDestination Destination { get; set; }
    }
}
