/*
 * Abstract virtual machine node in the object tree, identified by its own Guid and by the Guid of
 * its host.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachine", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachine))]
    [KnownType(typeof(HyperVVirtualMachine))]
    [KnownType(typeof(VirtualFolder))]
    public abstract class VirtualMachine : VirtualObject
    {
        [DataMember]
        public Guid VirtualMachineId { get; set; }

        /// <summary>
        /// Links to Hypervisor.HypervisorId by value, not by an object reference.
        /// </summary>
        [DataMember]
        public Guid HypervisorId { get; set; }
    }
}
