/*
 * Shared data-contract base for the job types listed below; it carries the fields common to every
 * job so that a value typed as Job can cross a serialization boundary as any of those subclasses.
 */
namespace ManagementServer.Service.BLL.Jobs
{
    using System.Runtime.Serialization;

    using Settings.RunAs;
    using Virtualization;

    /// <summary>
    /// The data contract serializer can only resolve subclasses named by KnownType when the
    /// declared type is Job, so a new job subclass left off this list fails to serialize or
    /// deserialize through this base.
    /// </summary>
    [DataContract(Name = "Job", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachineFileLevelBackupJob))]
    [KnownType(typeof(VMwareVirtualMachineReplicationBackupJob))]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelBackupJob))]
    [KnownType(typeof(HyperVVirtualMachineReplicationBackupJob))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [KnownType(typeof(BackupPolicy))]
    [KnownType(typeof(BackupJob))]
    [KnownType(typeof(BackupPolicy2))]
    public abstract class Job : IJob
    {
        /// <summary>
        /// Only properties marked DataMember are serialized; an added property without it is
        /// silently dropped.
        /// </summary>
        [DataMember]
        public long JobId { get; set; }

        /// <summary>
        /// Nullable, so a job can carry no schedule id at all.
        /// </summary>
        [DataMember]
        public long? ScheduleId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsRunning { get; set; }

        [DataMember]
        public long RunningJobId { get; set; }

        [DataMember]
        public bool CanStop { get; set; }

        [DataMember]
        public bool CanDelete { get; set; }

        [DataMember]
        public RunAsUser RunAs { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        [DataMember]
        public string ScriptFilePath { get; set; }
    }
}
