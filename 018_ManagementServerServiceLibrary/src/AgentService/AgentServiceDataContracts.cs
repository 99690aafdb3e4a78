/*
 * Defines the data contracts and one message contract that the agent service exchanges over WCF,
 * each serialized by DataContractSerializer under the fixed Name and Namespace in its attribute.
 * Abstract bases such as Job, Trigger, VirtualObject and RunAsUser list subclasses through
 * KnownType, so a member declared as the base can carry a listed subclass and the receiver
 * rebuilds the concrete type from the xsi:type the serializer writes. Several subclasses add no
 * members; for them the type itself is the data. Backup and restore jobs extend Job through
 * BackupJob and RestoreJob and carry sources, destinations, retention rules and credentials as
 * nested contracts. JobMessage streams a job log file, with the values that identify it sent as
 * headers.
 */
namespace ManagementServer.Service.Library.AgentService
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using ManagementServer.Database.Model;

    /// <summary>
    /// Not abstract, so a plain RestoreMedia can be sent; the KnownType also lets a member declared
    /// as RestoreMedia, such as RestorePolicy.Media, carry a VirtualMachineRestoreMedia with its
    /// backup source and job.
    /// </summary>
    [DataContract(Name = "RestoreMedia", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VirtualMachineRestoreMedia))]
    public class RestoreMedia
    {
        [DataMember]
        public string Media { get; set; }

        [DataMember]
        public RestoreMediaType Type { get; set; }

        /// <summary>
        /// These nullable members are written as nil when unset, so the wire keeps the difference
        /// between no value and zero, for example TotalFiles null versus 0.
        /// </summary>
        [DataMember]
        public System.DateTime? CreatedOn { get; set; }

        [DataMember]
        public long? TotalFiles { get; set; }

        [DataMember]
        public long? TotalBytes { get; set; }

        [DataMember]
        public string DeviceLocation { get; set; }

        [DataMember]
        public bool IsProtected { get; set; }
    }

    /// <summary>
    /// The KnownType list is what lets a member or parameter declared as Job carry the listed
    /// concrete jobs; a new job type that must travel where Job is declared needs an entry in such
    /// a list.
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
    public abstract class Job
    {
        [DataMember]
        public long JobId { get; set; }

        [DataMember]
        public long? ScheduleId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsRunning { get; set; }

        /// <summary>
        /// A plain long separate from JobId; when it is never set it serializes as 0.
        /// </summary>
        [DataMember]
        public long RunningJobId { get; set; }

        [DataMember]
        public bool CanStop { get; set; }

        [DataMember]
        public bool CanDelete { get; set; }

        /// <summary>
        /// Polymorphic: RunAsCurrentUser carries no fields, while RunAsSpecifiedUser carries a
        /// domain, user name and password.
        /// </summary>
        [DataMember]
        public RunAsUser RunAs { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        [DataMember]
        public string ScriptFilePath { get; set; }
    }

    /// <summary>
    /// Has no members, so only the subtype tells the receiver which retention rule applies where
    /// RetentionPolicy is declared.
    /// </summary>
    [DataContract(Name = "KeepAllBackups", Namespace = "http://alsanix/managementserver")]
    public class KeepAllBackups : RetentionPolicy
    {
    }

    [DataContract(Name = "KeepTheMostRecentNumberOfBackups", Namespace = "http://alsanix/managementserver")]
    public class KeepTheMostRecentNumberOfBackups : RetentionPolicy
    {
        /// <summary>
        /// A plain int with no range rule in the contract, so zero or negative counts deserialize
        /// as sent.
        /// </summary>
        [DataMember]
        public int NumberOfBackups { get; set; }
    }

    /// <summary>
    /// Memberless subtype of FileSystemPath; the subtype alone separates a local path from a
    /// NetworkPath, which adds credentials.
    /// </summary>
    [DataContract(Name = "LocalPath", Namespace = "http://alsanix/managementserver")]
    public class LocalPath : FileSystemPath
    {
    }

    [DataContract(Name = "NetworkPath", Namespace = "http://alsanix/managementserver")]
    public class NetworkPath : FileSystemPath
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }

    /// <summary>
    /// Forms an upward chain through Parent, and serializing an object writes every ancestor
    /// inline. The contract has no IsReference, so a parent shared by two children is written once
    /// per child, and a chain that loops back on itself cannot be serialized.
    /// </summary>
    [DataContract(Name = "VirtualObject", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachine))]
    [KnownType(typeof(HyperVVirtualMachine))]
    [KnownType(typeof(VirtualFolder))]
    [KnownType(typeof(VirtualDatastore))]
    public abstract class VirtualObject
    {
        /// <summary>
        /// The chain ends at the first object whose Parent is null.
        /// </summary>
        [DataMember]
        public VirtualObject Parent { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Name = "VirtualDatastore", Namespace = "http://alsanix/managementserver")]
    public class VirtualDatastore : VirtualObject
    {
    }

    [DataContract(Name = "VirtualFolder", Namespace = "http://alsanix/managementserver")]
    public class VirtualFolder : VirtualObject
    {
    }

    /// <summary>
    /// The KnownType entries for the two machine subclasses let them resolve where VirtualMachine
    /// itself is declared, as in VirtualMachineBackupJob.Source and
    /// VirtualMachineRestoreMedia.BackupSource.
    /// </summary>
    [DataContract(Name = "VirtualMachine", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachine))]
    [KnownType(typeof(HyperVVirtualMachine))]
    [KnownType(typeof(VirtualFolder))]
    public abstract class VirtualMachine : VirtualObject
    {
        [DataMember]
        public Guid VirtualMachineId { get; set; }

        [DataMember]
        public Guid HypervisorId { get; set; }
    }

    /// <summary>
    /// Concrete but memberless; the subtype decides between file-level output to a FileSystemPath
    /// and replication to a hypervisor identified by Guid, with the VMware variant adding
    /// datastore, folder and machine name.
    /// </summary>
    [DataContract(Name = "VirtualMachineBackupDestination", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VirtualMachineFileLevelBackupDestination))]
    [KnownType(typeof(VirtualMachineReplicationBackupDestination))]
    [KnownType(typeof(VMwareVirtualMachineReplicationBackupDestination))]
    public class VirtualMachineBackupDestination
    {
    }

    [DataContract(Name = "VirtualMachineFileLevelBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelBackupDestination : VirtualMachineBackupDestination
    {
        [DataMember]
        public FileSystemPath Path { get; set; }
    }

    [DataContract(Name = "VirtualMachineBackupJob", Namespace = "http://alsanix/managementserver")]
    public abstract class VirtualMachineBackupJob : BackupJob
    {
        /// <summary>
        /// Source and Destination are declared as base types so any subtype listed on
        /// VirtualMachine or VirtualMachineBackupDestination can be sent here.
        /// </summary>
        [DataMember]
        public VirtualMachine Source { get; set; }

        [DataMember]
        public VirtualMachineBackupDestination Destination { get; set; }
    }

    [DataContract(Name = "VirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelBackupJob : VirtualMachineBackupJob
    {
        [DataMember]
        public VirtualMachineFileLevelBackupType Type { get; set; }

        /// <summary>
        /// Only the file-level job carries a retention policy; replication jobs keep a count of
        /// recovery snapshots instead.
        /// </summary>
        [DataMember]
        public RetentionPolicy RetentionPolicy { get; set; }
    }

    /// <summary>
    /// Abstract: the Hyper-V variant adds a hypervisor and a folder for VHD files, the VMware
    /// variant a hypervisor, a folder path and a datastore name.
    /// </summary>
    [DataContract(Name = "VirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreDestination))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreDestination))]
    public abstract class VirtualMachineFileLevelRestoreDestination
    {
        [DataMember]
        public string VirtualMachineName { get; set; }
    }

    [DataContract(Name = "HyperVVirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreDestination : VirtualMachineFileLevelRestoreDestination
    {
        [DataMember]
        public HyperVHypervisor Hypervisor { get; set; }

        [DataMember]
        public string VhdFolderPath { get; set; }
    }

    [DataContract(Name = "VirtualMachineRestoreJob", Namespace = "http://alsanix/managementserver")]
    public abstract class VirtualMachineRestoreJob : RestoreJob
    {
    }

    [DataContract(Name = "VirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreJob : VirtualMachineRestoreJob
    {
        /// <summary>
        /// The source identifies its backup job by Guid, not by the long JobId that Job carries,
        /// together with a path inside that backup.
        /// </summary>
        [DataMember]
        public VirtualMachineFileLevelRestoreSource Source { get; set; }

        [DataMember]
        public VirtualMachineFileLevelRestoreDestination Destination { get; set; }
    }

    [DataContract(Name = "VirtualMachineFileLevelRestoreSource", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreSource
    {
        [DataMember]
        public Guid BackupJobId { get; set; }

        [DataMember]
        public FileSystemPath Path { get; set; }
    }

    [DataContract(Name = "VirtualMachineReplicationBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineReplicationBackupDestination : VirtualMachineBackupDestination
    {
        /// <summary>
        /// Inherited by the VMware replication destination, so that variant also carries this Guid
        /// next to its datastore, folder and machine name.
        /// </summary>
        [DataMember]
        public Guid HypervisorId { get; set; }
    }

    [DataContract(Name = "VirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineReplicationBackupJob : VirtualMachineBackupJob
    {
        /// <summary>
        /// A plain int like NumberOfBackups; no range is enforced by the contract.
        /// </summary>
        [DataMember]
        public int KeepNumberOfRecoverySnapshots { get; set; }
    }

    [DataContract(Name = "HyperVVirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineReplicationBackupJob : VirtualMachineReplicationBackupJob
    {
    }

    /// <summary>
    /// RestorePolicy derives from RestoreJob and is listed here, so a member declared as RestoreJob
    /// can also carry a restore policy with its media and selections.
    /// </summary>
    [DataContract(Name = "RestoreJob", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(FileLevelRestoreJob))]
    [KnownType(typeof(RestorePolicy))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    public abstract class RestoreJob : Job
    {
    }

    [DataContract(Name = "HyperVVirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob
    {
    }

    [DataContract(Name = "VMwareVirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreDestination : VirtualMachineFileLevelRestoreDestination
    {
        [DataMember]
        public VMwareHypervisor Hypervisor { get; set; }

        /// <summary>
        /// A VirtualObject rather than a string, so the location travels as that object together
        /// with its whole Parent chain.
        /// </summary>
        [DataMember]
        public VirtualObject VirtualDatacenterFolderPath { get; set; }

        [DataMember]
        public string VirtualDatastoreName { get; set; }
    }

    [DataContract(Name = "VMwareVirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob
    {
        /// <summary>
        /// Serialized in element order; a null array and an empty array stay distinct on the wire.
        /// </summary>
        [DataMember]
        public VMwareTransportMode[] TransportModes { get; set; }
    }

    [DataContract(Name = "VMwareVirtualMachineReplicationBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineReplicationBackupDestination : VirtualMachineReplicationBackupDestination
    {
        [DataMember]
        public string VirtualDatastoreName { get; set; }

        [DataMember]
        public VirtualObject VirtualDatacenterFolderPath { get; set; }

        [DataMember]
        public string VirtualMachineName { get; set; }
    }

    /// <summary>
    /// Abstract and memberless; schedules are told apart only by subtype, with NoTrigger carrying
    /// nothing at all.
    /// </summary>
    [DataContract(Name = "Trigger", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(NoTrigger))]
    [KnownType(typeof(OneTimeTrigger))]
    [KnownType(typeof(MinutesAndSecondsTrigger))]
    [KnownType(typeof(HourlyTrigger))]
    [KnownType(typeof(DailyTrigger))]
    [KnownType(typeof(WeeklyTrigger))]
    [KnownType(typeof(MonthlyTrigger))]
    public abstract class Trigger
    {
    }

    [DataContract(Name = "NoTrigger", Namespace = "http://alsanix/managementserver")]
    public class NoTrigger : Trigger
    {
    }

    /// <summary>
    /// Base of the minutes-and-seconds, weekly and monthly triggers, so each of those also carries
    /// StartDateTime, and a type test for OneTimeTrigger also matches them.
    /// </summary>
    [DataContract(Name = "OneTimeTrigger", Namespace = "http://alsanix/managementserver")]
    public class OneTimeTrigger : Trigger
    {
        [DataMember]
        public DateTime StartDateTime { get; set; }
    }

    [DataContract(Name = "MinutesAndSecondsTrigger", Namespace = "http://alsanix/managementserver")]
    public class MinutesAndSecondsTrigger : OneTimeTrigger
    {
        /// <summary>
        /// Plain ints with no range rule here, so values such as 90 seconds or negative numbers
        /// deserialize as sent.
        /// </summary>
        [DataMember]
        public int Minutes { get; set; }

        [DataMember]
        public int Seconds { get; set; }
    }

    [DataContract(Name = "WeeklyTrigger", Namespace = "http://alsanix/managementserver")]
    public class WeeklyTrigger : OneTimeTrigger
    {
        [DataMember]
        public int Weeks { get; set; }
    }

    [DataContract(Name = "MonthlyTrigger", Namespace = "http://alsanix/managementserver")]
    public class MonthlyTrigger : OneTimeTrigger
    {
        /// <summary>
        /// A byte, so values above 255 cannot be sent, but nothing here limits it to days that
        /// exist in a month.
        /// </summary>
        [DataMember]
        public byte DayOfMonth { get; set; }

        [DataMember]
        public int Months { get; set; }
    }

    [DataContract(Name = "VMwareHypervisor", Namespace = "http://alsanix/managementserver")]
    public class VMwareHypervisor : Hypervisor
    {
    }

    [DataContract(Name = "VMwareVirtualMachine", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachine : VirtualMachine
    {
        [DataMember]
        public bool EnableChangeBlockTracking { get; set; }
    }

    [DataContract(Name = "VMwareVirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelBackupJob : VirtualMachineFileLevelBackupJob
    {
    }

    [DataContract(Name = "VMwareVirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineReplicationBackupJob : VirtualMachineReplicationBackupJob
    {
    }

    /// <summary>
    /// Links restore media back to the machine that was backed up and to its backup job, by Guid
    /// and by name.
    /// </summary>
    [DataContract(Name = "VirtualMachineRestoreMedia", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineRestoreMedia : RestoreMedia
    {
        [DataMember]
        public VirtualMachine BackupSource { get; set; }

        [DataMember]
        public Guid BackupJobId { get; set; }

        [DataMember]
        public string BackupJobName { get; set; }
    }

    /// <summary>
    /// Not abstract, unlike Trigger and RunAsUser, so a bare RetentionPolicy instance is also a
    /// valid value on the wire.
    /// </summary>
    [DataContract(Name = "RetentionPolicy", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(KeepAllBackups))]
    [KnownType(typeof(KeepTheMostRecentNumberOfBackups))]
    [KnownType(typeof(DeleteOlderBackups))]
    public class RetentionPolicy
    {
    }

    [DataContract(Name = "RunAsUser", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(RunAsCurrentUser))]
    [KnownType(typeof(RunAsSpecifiedUser))]
    public abstract class RunAsUser
    {
    }

    /// <summary>
    /// Credentials are plain string members, serialized like every other DataMember.
    /// </summary>
    [DataContract(Name = "RunAsSpecifiedUser", Namespace = "http://alsanix/managementserver")]
    public class RunAsSpecifiedUser : RunAsUser
    {
        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }

    [DataContract(Name = "RunAsCurrentUser", Namespace = "http://alsanix/managementserver")]
    public class RunAsCurrentUser : RunAsUser
    {
    }

    /// <summary>
    /// Uses the schemas.datacontract.org namespace that DataContractSerializer derives by default
    /// from the CLR namespace ManagementServer.Service.BLL, so this contract matches one declared
    /// there; changing Name or Namespace breaks that match.
    /// </summary>
    [DataContract(Name = "RestorePolicy", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class RestorePolicy : RestoreJob
    {
        [DataMember]
        public RestoreMedia Media { get; set; }

        [DataMember]
        public string SessionName { get; set; }

        [DataMember]
        public RestorePolicySettings Settings { get; set; }

        /// <summary>
        /// Polymorphic entries are resolved through whatever known types BasePolicySelection
        /// declares; a null list and an empty list stay distinct.
        /// </summary>
        [DataMember]
        public List<BasePolicySelection> Selections { get; set; }
    }

    /// <summary>
    /// Extends BasePolicySettings and shares the BLL namespace with RestorePolicy, so both resolve
    /// against the same contract namespace.
    /// </summary>
    [DataContract(Name = "RestorePolicySettings", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class RestorePolicySettings : BasePolicySettings
    {
        [DataMember]
        public bool RestoreACL { get; set; }

        [DataMember]
        public bool RestoreEmptyFolders { get; set; }

        [DataMember]
        public OverWriteMode RestoreFileExist { get; set; }

        [DataMember]
        public RestoreLocation RestoreLocation { get; set; }

        [DataMember]
        public string RestoreRedirect { get; set; }

        [DataMember]
        public RestoreFinalizeDatabase RestoreFinalize { get; set; }
    }

    /// <summary>
    /// A joined view of a job run: it adds the agent's group and friendly name, log availability
    /// and client version to the values job_history holds, and types JobType as the enum.
    /// </summary>
    [DataContract(Name = "JobHistory", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class JobHistory
    {
        [DataMember]
        public long JobId { get; set; }

        [DataMember]
        public long AgentId { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        /// <summary>
        /// Status travels as a raw byte here and in job_history, with no enum to name its values.
        /// </summary>
        [DataMember]
        public byte JobStatus { get; set; }

        [DataMember]
        public System.DateTime StartDateTime { get; set; }

        [DataMember]
        public DateTime? EndDateTime { get; set; }

        [DataMember]
        public long GroupId { get; set; }

        [DataMember]
        public string AgentGroupName { get; set; }

        [DataMember]
        public string AgentFriendlyName { get; set; }

        [DataMember]
        public bool HasLog { get; set; }

        [DataMember]
        public string BackupClientVersionNumber { get; set; }

        [DataMember]
        public long? SizeInBytes { get; set; }

        [DataMember]
        public long? NumberOfFiles { get; set; }

        [DataMember]
        public long? DurationInSeconds { get; set; }
    }

    /// <summary>
    /// Matches the default contract name of the entity class job_history in
    /// ManagementServer.Database.Model; it sends JobType as a byte where JobHistory sends the
    /// JobType enum.
    /// </summary>
    [DataContract(Name = "job_history", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class job_history
    {
        [DataMember]
        public long JobId { get; set; }

        [DataMember]
        public long AgentId { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public byte JobType { get; set; }

        [DataMember]
        public byte Status { get; set; }

        [DataMember]
        public System.DateTime StartDateTime { get; set; }

        [DataMember]
        public DateTime? EndDateTime { get; set; }

        [DataMember]
        public long? SizeInBytes { get; set; }

        [DataMember]
        public long? NumberOfFiles { get; set; }

        [DataMember]
        public long? DurationInSeconds { get; set; }
    }

    [DataContract(Name = "OperatingSystemInformation", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class OperatingSystemInformation
    {
        /// <summary>
        /// PlatformId and Architecture are plain ints, always sent, while ProductType is nullable
        /// and can be absent.
        /// </summary>
        [DataMember]
        public int PlatformId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Edition { get; set; }

        [DataMember]
        public string ServicePack { get; set; }

        [DataMember]
        public int Architecture { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public int? ProductType { get; set; }
    }

    /// <summary>
    /// Memberless subtype in the BLL namespace; all of its data comes from BackupPolicyDevice.
    /// </summary>
    [DataContract(Name = "NetworkDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class NetworkDevice : BackupPolicyDevice
    {
    }

    /// <summary>
    /// A message contract instead of a data contract, so the members map directly to SOAP headers
    /// and body; a streamed Stream must be the only body member, which is why every other value is
    /// a header.
    /// </summary>
    [MessageContract]
    public class JobMessage
    {
        [MessageHeader]
        public Guid AgentGuid { get; set; }

        [MessageHeader]
        public long JobId { get; set; }

        [MessageHeader]
        public LogFileType LogFileType { get; set; }

        /// <summary>
        /// Read by the receiver after the headers; the stream can be consumed only once.
        /// </summary>
        [MessageBodyMember]
        public System.IO.Stream LogFileContents { get; set; }

        /// <summary>
        /// Sent as a header because a streamed body's length is not known up front, so the receiver
        /// learns the expected size before reading.
        /// </summary>
        [MessageHeader]
        public long LogFileLengthInBytes { get; set; }
    }
}
