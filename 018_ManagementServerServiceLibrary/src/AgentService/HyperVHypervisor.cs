using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Listed as a known type on Hypervisor, so it can be sent where a Hypervisor is declared.
    /// IsLocal marks the Hyper-V host.
    /// </summary>
    [DataContract(Name = "HyperVHypervisor", Namespace = "http://alsanix/managementserver")]
    public class HyperVHypervisor : Hypervisor
    {
        /// <summary>
        /// Gets or sets a value indicating whether the hypervisor is the Hyper-V host.
        /// </summary>
        /// <value><c>true</c> if the hypervisor is the Hyper-V host; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsLocal { get; set; }
    }
}
