/*
 * VMware machine contract that adds one serialized change block tracking flag to the shared
 * machine identity.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareVirtualMachine", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachine : VirtualMachine
    {
        [DataMember]
        public bool EnableChangeBlockTracking { get; set; }
    }
}
