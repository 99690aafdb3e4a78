/*
 * Abstract, memberless layer between RestoreJob and the virtual machine restore jobs.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineRestoreJob", Namespace = "http://alsanix/managementserver")]
    public abstract class VirtualMachineRestoreJob : RestoreJob
    {
    }
}
