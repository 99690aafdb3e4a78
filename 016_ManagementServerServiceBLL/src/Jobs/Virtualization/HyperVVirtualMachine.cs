/*
 * Memberless Hyper-V machine type, told apart from other virtual machines only by contract name.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "HyperVVirtualMachine", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachine : VirtualMachine
    {
    }
}
