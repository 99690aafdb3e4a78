/*
 * Job kinds, serialized by name. For both file-level backup and replication there is a generic
 * virtual machine member beside VMware- and Hyper-V-specific ones. The values are numbered
 * implicitly from 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models.Jobs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum JobType
    {
        FileBackup,
        BackupRetention,
        BackupVerify,
        FileCopy,
        ImageBackup,
        ImageRestore,
        BackupImport,
        FileRestore,
        VirtualMachineFileLevelBackup,
        VMwareFileLevelBackup,
        HyperVFileLevelBackup,
        VirtualMachineFileLevelRestore,
        VirtualMachineReplicationBackup,
        VMwareReplicationBackup,
        HyperVReplicationBackup
    }
}
