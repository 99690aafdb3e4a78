/*
 * Memberless folder node in the virtual object tree, holding only a name and a parent.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualFolder", Namespace = "http://alsanix/managementserver")]
    public class VirtualFolder : VirtualObject
    {
    }
}
