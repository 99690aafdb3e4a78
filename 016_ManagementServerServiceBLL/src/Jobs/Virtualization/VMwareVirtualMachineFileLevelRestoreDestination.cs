/*
 * VMware restore target: a host, a datacenter folder location and a datastore name, added to the
 * inherited virtual machine name.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareVirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreDestination : VirtualMachineFileLevelRestoreDestination
    {
        [DataMember]
        public VMwareHypervisor Hypervisor { get; set; }

        /// <summary>
        /// Typed as VirtualObject, so any registered tree node can be sent here, along with its
        /// Parent chain.
        /// </summary>
        [DataMember]
        public VirtualObject VirtualDatacenterFolderPath { get; set; }

        [DataMember]
        public string VirtualDatastoreName { get; set; }
    }
}
