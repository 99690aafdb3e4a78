/*
 * Hyper-V host contract that adds one serialized flag, IsLocal, to the shared hypervisor
 * connection fields.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "HyperVHypervisor", Namespace = "http://alsanix/managementserver")]
    public class HyperVHypervisor : Hypervisor
    {
        [DataMember]
        public bool IsLocal { get; set; }
    }
}
