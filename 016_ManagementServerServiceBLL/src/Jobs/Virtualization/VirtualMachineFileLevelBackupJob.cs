/*
 * File-level backup job that adds a backup type and a retention policy. The policy is typed by its
 * base class, so a subclass such as DeleteOlderBackups can be assigned.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    using Settings.Retention;

    [DataContract(Name = "VirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelBackupJob : VirtualMachineBackupJob
    {
        [DataMember]
        public VirtualMachineFileLevelBackupType Type { get; set; }

        [DataMember]
        public RetentionPolicy RetentionPolicy { get; set; }
    }
}
