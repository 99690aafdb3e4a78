using System;
using System.Runtime.Serialization;

using AutoMapper;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Json serializable class that represents a hypervisor.
    /// </summary>
    [DataContract(Name = "Hypervisor", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareHypervisor))]
    [KnownType(typeof(HyperVHypervisor))]
    public abstract class Hypervisor
    {
        /// <summary>
        /// Gets or sets the id of the hypervisor.
        /// </summary>
        [DataMember]
        public Guid HypervisorId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name or IP address of the hypervisor.
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the user name needed to access the hypervisor.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password needed to access the hypervisor.
        /// </summary>
        [DataMember]
        public string Password { get; set; }
    }
}
