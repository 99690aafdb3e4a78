/*
 * Abstract restore target carrying a virtual machine name. KnownType entries register the VMware
 * and Hyper-V subclasses for members typed as this class.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreDestination))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreDestination))]
    public abstract class VirtualMachineFileLevelRestoreDestination
    {
        [DataMember]
        public string VirtualMachineName { get; set; }
    }
}
