/*
 * Restore media entry for a virtual machine backup: the machine it came from, plus the Guid and
 * name of the backup job that produced it.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineRestoreMedia", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineRestoreMedia : RestoreMedia
    {
        [DataMember]
        public VirtualMachine BackupSource { get; set; }

        [DataMember]
        public Guid BackupJobId { get; set; }

        [DataMember]
        public string BackupJobName { get; set; }
    }
}
