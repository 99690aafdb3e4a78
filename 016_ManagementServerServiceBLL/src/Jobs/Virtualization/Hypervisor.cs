/*
 * Abstract connection record for a hypervisor host: a Guid identity, a name, an address and
 * credentials, with known types for Hyper-V and VMware.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "Hypervisor", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(HyperVHypervisor))]
    [KnownType(typeof(VMwareHypervisor))]
    public abstract class Hypervisor
    {
        /// <summary>
        /// VirtualMachine and the replication destination refer to a host by this Guid.
        /// </summary>
        [DataMember]
        public Guid HypervisorId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
