/*
 * Identifies what to restore from: a backup job by Guid, and a file system path that may be local
 * or network.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "VirtualMachineFileLevelRestoreSource", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreSource
    {
        [DataMember]
        public Guid BackupJobId { get; set; }

        [DataMember]
        public FileSystemPath Path { get; set; }
    }
}
