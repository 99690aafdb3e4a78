/*
 * File-level restore job that pairs a backup source location with a destination. Its Source and
 * Destination are separate from the backup jobs' members, because this class derives from
 * RestoreJob.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreJob : VirtualMachineRestoreJob
    {
        [DataMember]
        public VirtualMachineFileLevelRestoreSource Source { get; set; }

        [DataMember]
        public VirtualMachineFileLevelRestoreDestination Destination { get; set; }
    }
}
