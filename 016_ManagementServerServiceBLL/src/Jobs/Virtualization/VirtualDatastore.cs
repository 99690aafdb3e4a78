/*
 * Memberless datastore node in the virtual object tree, registered as a known type on
 * VirtualObject.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualDatastore", Namespace = "http://alsanix/managementserver")]
    public class VirtualDatastore : VirtualObject
    {
    }
}
