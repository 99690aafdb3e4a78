/*
 * Abstract node of a virtual inventory tree: a name plus a Parent link. The Parent link serializes
 * as a nested chain that ends where Parent is null.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualObject", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachine))]
    [KnownType(typeof(HyperVVirtualMachine))]
    [KnownType(typeof(VirtualFolder))]
    [KnownType(typeof(VirtualDatastore))]
    public abstract class VirtualObject
    {
        [DataMember]
        public VirtualObject Parent { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
