using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Definition for a Hyper-V virtual machine file level backup job.
    /// </summary>
    [DataContract(Name = "HyperVVirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelBackupJob : VirtualMachineFileLevelBackupJob
    {
    }
}
