/*
 * Hyper-V restore target that adds the target host and a VHD folder string to the inherited
 * virtual machine name.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "HyperVVirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreDestination : VirtualMachineFileLevelRestoreDestination
    {
        /// <summary>
        /// Typed as HyperVHypervisor, so a VMware host cannot be assigned here.
        /// </summary>
        [DataMember]
        public HyperVHypervisor Hypervisor { get; set; }

        [DataMember]
        public string VhdFolderPath { get; set; }
    }
}
