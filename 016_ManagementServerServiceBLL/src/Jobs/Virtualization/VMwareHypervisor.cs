/*
 * Memberless VMware host type; every connection field comes from Hypervisor.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareHypervisor", Namespace = "http://alsanix/managementserver")]
    public class VMwareHypervisor : Hypervisor
    {
    }
}
