/*
 * Memberless Hyper-V variant of the file-level restore job, registered as a known type on both Job
 * and RestoreJob.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "HyperVVirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob
    {
    }
}
