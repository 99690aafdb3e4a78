using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Json serializable class that represents a Hyper-V virtual machine.
    /// </summary>
    [DataContract(Name = "HyperVVirtualMachine", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachine : VirtualMachine
    {
    }
}
