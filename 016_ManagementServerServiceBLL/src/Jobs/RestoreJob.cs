/*
 * Abstract, memberless base for restore jobs. Its KnownType list registers the file-level restore
 * job, a restore policy type and the VMware and Hyper-V file-level restore jobs for
 * deserialization.
 */
namespace ManagementServer.Service.BLL.Jobs
{
    using System.Runtime.Serialization;

    using Virtualization;

    [DataContract(Name = "RestoreJob", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(FileLevelRestoreJob))]
    [KnownType(typeof(RestorePolicy))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    public abstract class RestoreJob : Job
    {
    }
}
