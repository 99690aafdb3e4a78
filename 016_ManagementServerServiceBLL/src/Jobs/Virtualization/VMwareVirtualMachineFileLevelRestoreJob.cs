/*
 * VMware file-level restore job that adds an array of transport modes to the inherited source and
 * destination.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareVirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob
    {
        [DataMember]
        public VMwareTransportMode[] TransportModes { get; set; }
    }
}
