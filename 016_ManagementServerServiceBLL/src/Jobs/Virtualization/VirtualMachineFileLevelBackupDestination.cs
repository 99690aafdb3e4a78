/*
 * File-level backup target holding one FileSystemPath, which its known types allow to be a
 * LocalPath or a NetworkPath.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineFileLevelBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelBackupDestination : VirtualMachineBackupDestination
    {
        [DataMember]
        public FileSystemPath Path { get; set; }
    }
}
