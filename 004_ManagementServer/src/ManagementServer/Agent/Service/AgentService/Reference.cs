// The client side of the management service's agent contract (IAgentService with its callback contract
// IAgentServiceCallback), written as a generated service reference would be: the data contracts carry the
// same names and namespaces as the service's (018_ManagementServerServiceLibrary/src/AgentService and the
// ManagementServer.Service.BLL types it names), collections travel as arrays.
namespace ManagementServer.Agent.Service.AgentService
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Each member of this byte-backed enum is sent by its name, not by 0, 1 or 2, so renaming a
    /// member changes the wire form while renumbering only changes casts in code. In the shown code
    /// only BackupPolicySetting2.AfterBackupAction uses it.
    /// </summary>
    [DataContract(Name = "AfterBackupAction", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum AfterBackupAction : byte
    {
        /// <summary>
        /// None has value zero, which is the default of a new BackupPolicySetting2. A policy sent
        /// without setting AfterBackupAction therefore carries None.
        /// </summary>
        [EnumMember] None = 0x0,
        [EnumMember] Shutdown = 0x1,
        [EnumMember] Restart = 0x2
    }

    /// <summary>
    /// Its contract namespace is deeper than that of the other agent device types. The serializer
    /// matches both name and namespace, so this one cannot be moved into the shared namespace
    /// unless the other side moves as well. It is accepted in AgentDevice-typed slots through the
    /// KnownType list on AgentDevice.
    /// </summary>
    [DataContract(Name = "AgentAmazonS3CompatibleDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL.Models.Agent.Devices")]
    public class AgentAmazonS3CompatibleDevice : AgentDevice
    {
        [DataMember] public string URL { get; set; }
        [DataMember] public string AccessKeyId { get; set; }
        [DataMember] public string SecretAccessKey { get; set; }
        [DataMember] public string BucketName { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string BackupDirectory { get; set; }
        [DataMember] public string Domain { get; set; }
        [DataMember] public string MachineName { get; set; }
        /// <summary>
        /// A plain bool with no nullable form, so a sender that never sets it sends false.
        /// </summary>
        [DataMember] public bool Managed { get; set; }
        [DataMember] public string EncryptionKey { get; set; }
        /// <summary>
        /// Nullable, so an unset quota goes out as a nil element and stays distinct from an
        /// explicit 0.
        /// </summary>
        [DataMember] public int? QuotaInGigabytes { get; set; }
        /// <summary>
        /// Nullable DateTime: when no expiration is known it is sent as nil rather than as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime? BackupClientLicenseExpirationDate { get; set; }
    }

    /// <summary>
    /// Adds no members. On the wire it differs from its base only by its type name, which is still
    /// enough for the receiver to build this class.
    /// </summary>
    [DataContract(Name = "AgentAmazonS3Device", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentAmazonS3Device : AgentDevice
    {
    }

    /// <summary>
    /// This is the abstract base of every agent device. The KnownType list is the set of concrete
    /// classes an AgentDevice-typed slot can carry, such as AgentSettings.Devices, AddAgentDevice
    /// or HandleGetAgentDevices. An instance of an unlisted subclass cannot be serialized into such
    /// a slot, so a new device class must be listed here. Base members are written before derived
    /// ones, and each class's members are written in alphabetical order.
    /// </summary>
    [DataContract(Name = "AgentDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(AgentXspDevice))]
    [KnownType(typeof(AgentAmazonS3CompatibleDevice))]
    [KnownType(typeof(AgentAmazonS3Device))]
    [KnownType(typeof(AgentFtpDevice))]
    [KnownType(typeof(AgentLocalDevice))]
    [KnownType(typeof(AgentSystemDevice))]
    [KnownType(typeof(AgentNetworkDevice))]
    public abstract class AgentDevice
    {
        /// <summary>
        /// Nullable, unlike AgentDeviceId, so a device can travel without an agent id. An unset
        /// AgentDeviceId goes out as 0.
        /// </summary>
        [DataMember] public long? AgentId { get; set; }
        [DataMember] public long AgentDeviceId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string DeviceStatus { get; set; }
        [DataMember] public string DeviceStatusType { get; set; }
        [DataMember] public DateTime? DeviceStatusUpdated { get; set; }
        /// <summary>
        /// Created and LastModified are non-nullable, so when unset they are sent as
        /// DateTime.MinValue rather than left out.
        /// </summary>
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public DateTime LastModified { get; set; }
        /// <summary>
        /// Size and FreeSpace are nullable longs. When not filled in they go out as nil, not as 0.
        /// </summary>
        [DataMember] public long? Size { get; set; }
        [DataMember] public long? FreeSpace { get; set; }
        [DataMember] public string FileSystem { get; set; }
        /// <summary>
        /// This is a plain flag carried with the device data. Deleted devices are marked by it
        /// rather than being left out of the member set.
        /// </summary>
        [DataMember] public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Has no members of its own. It is told apart from its siblings only by its contract name.
    /// </summary>
    [DataContract(Name = "AgentFtpDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentFtpDevice : AgentDevice
    {
    }

    /// <summary>
    /// Like AgentNetworkDevice it carries Path, Domain, UserName and Password, and it adds Managed
    /// and EncryptionKey. The members with the same names are declared separately on each class, so
    /// each copy belongs to its own type.
    /// </summary>
    [DataContract(Name = "AgentLocalDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentLocalDevice : AgentDevice
    {
        [DataMember] public string Path { get; set; }
        [DataMember] public string Domain { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public bool Managed { get; set; }
        [DataMember] public string EncryptionKey { get; set; }
    }

    /// <summary>
    /// Carries a path plus the credentials for reaching it. Compared with AgentLocalDevice it lacks
    /// the Managed and EncryptionKey members.
    /// </summary>
    [DataContract(Name = "AgentNetworkDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentNetworkDevice : AgentDevice
    {
        [DataMember] public string Path { get; set; }
        [DataMember] public string Domain { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
    }

    /// <summary>
    /// This class is not abstract, so a plain RestoreMedia can be sent. HandleGetRestoreMediaList
    /// takes one as its argument and returns an array of them. The KnownType entry lets any element
    /// of such an array be a VirtualMachineRestoreMedia instead.
    /// </summary>
    [DataContract(Name = "RestoreMedia", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VirtualMachineRestoreMedia))]
    public class RestoreMedia
    {
        [DataMember] public string Media { get; set; }
        /// <summary>
        /// It is sent as the RestoreMediaType member name: Category, Volume or BackupSet.
        /// </summary>
        [DataMember] public RestoreMediaType Type { get; set; }
        /// <summary>
        /// System.DateTime? is the same type as the DateTime? used elsewhere. Only the spelling
        /// differs.
        /// </summary>
        [DataMember] public System.DateTime? CreatedOn { get; set; }
        [DataMember] public long? TotalFiles { get; set; }
        [DataMember] public long? TotalBytes { get; set; }
        [DataMember] public string DeviceLocation { get; set; }
        [DataMember] public bool IsProtected { get; set; }
    }

    /// <summary>
    /// This is the abstract root of the job hierarchy used by GetJobs, GetJob, AddJob and
    /// UpdateJob. A Job-typed slot accepts a concrete job through this KnownType list. Restore job
    /// types are listed on RestoreJob instead, so a new job class has to be added to one of these
    /// lists before it can travel.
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
        /// <summary>
        /// Set together with RunningJobId. Both are non-nullable, so an unset id goes out as 0.
        /// </summary>
        [DataMember] public long JobId { get; set; }
        [DataMember] public long? ScheduleId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool IsRunning { get; set; }
        [DataMember] public long RunningJobId { get; set; }
        [DataMember] public bool CanStop { get; set; }
        [DataMember] public bool CanDelete { get; set; }
        /// <summary>
        /// RunAs is typed as the abstract RunAsUser. It holds a RunAsCurrentUser, a
        /// RunAsSpecifiedUser or null, and the choice of subclass is what tells the receiver which
        /// case applies.
        /// </summary>
        [DataMember] public RunAsUser RunAs { get; set; }
        /// <summary>
        /// The job kind is sent as a JobType name. Here it is the enum itself, unlike the byte
        /// JobType fields of job_history and RunningJob.
        /// </summary>
        [DataMember] public JobType JobType { get; set; }
        [DataMember] public string ScriptFilePath { get; set; }
    }

    /// <summary>
    /// An empty marker subclass. Its type name alone selects the keep-all case when a
    /// RetentionPolicy is sent.
    /// </summary>
    [DataContract(Name = "KeepAllBackups", Namespace = "http://alsanix/managementserver")]
    public class KeepAllBackups : RetentionPolicy
    {
    }

    /// <summary>
    /// NumberOfBackups is a plain int that defaults to 0, and nothing in this type limits its
    /// range.
    /// </summary>
    [DataContract(Name = "KeepTheMostRecentNumberOfBackups", Namespace = "http://alsanix/managementserver")]
    public class KeepTheMostRecentNumberOfBackups : RetentionPolicy
    {
        [DataMember] public int NumberOfBackups { get; set; }
    }

    /// <summary>
    /// Carries only the Path inherited from FileSystemPath. The subclass itself marks the path as
    /// local.
    /// </summary>
    [DataContract(Name = "LocalPath", Namespace = "http://alsanix/managementserver")]
    public class LocalPath : FileSystemPath
    {
    }

    /// <summary>
    /// Adds the UserName and Password used with the inherited Path. A LocalPath carries neither.
    /// </summary>
    [DataContract(Name = "NetworkPath", Namespace = "http://alsanix/managementserver")]
    public class NetworkPath : FileSystemPath
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
    }

    /// <summary>
    /// This is the abstract base of items in the hypervisor's object tree. Parent links each object
    /// to the one above it. The serializer writes the parent nested inside the child, and that
    /// parent's parent inside it, so an object three levels down carries its whole chain of
    /// ancestors. GetVirtualObjects takes such an object as the parent whose children are listed.
    /// </summary>
    [DataContract(Name = "VirtualObject", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachine))]
    [KnownType(typeof(HyperVVirtualMachine))]
    [KnownType(typeof(VirtualFolder))]
    [KnownType(typeof(VirtualDatastore))]
    public abstract class VirtualObject
    {
        /// <summary>
        /// Null ends the chain. An object with no Parent is written with a nil Parent element.
        /// </summary>
        [DataMember] public VirtualObject Parent { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>
    /// Carries only the inherited Name and Parent, and is told apart by its type name.
    /// </summary>
    [DataContract(Name = "VirtualDatastore", Namespace = "http://alsanix/managementserver")]
    public class VirtualDatastore : VirtualObject
    {
    }

    /// <summary>
    /// Also has only Name and Parent. Folders are the objects that typically appear as Parent of
    /// the others, for example in VirtualDatacenterFolderPath.
    /// </summary>
    [DataContract(Name = "VirtualFolder", Namespace = "http://alsanix/managementserver")]
    public class VirtualFolder : VirtualObject
    {
    }

    /// <summary>
    /// Adds the machine's own Guid and the Guid of its hypervisor to the VirtualObject members. An
    /// unset Guid is sent as Guid.Empty, and nothing here rejects that.
    /// </summary>
    [DataContract(Name = "VirtualMachine", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachine))]
    [KnownType(typeof(HyperVVirtualMachine))]
    [KnownType(typeof(VirtualFolder))]
    public abstract class VirtualMachine : VirtualObject
    {
        [DataMember] public Guid VirtualMachineId { get; set; }
        [DataMember] public Guid HypervisorId { get; set; }
    }

    /// <summary>
    /// This concrete base has no members. All destination data lives in the subclasses, and the
    /// KnownType list includes the grandchild VMwareVirtualMachineReplicationBackupDestination
    /// directly.
    /// </summary>
    [DataContract(Name = "VirtualMachineBackupDestination", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VirtualMachineFileLevelBackupDestination))]
    [KnownType(typeof(VirtualMachineReplicationBackupDestination))]
    [KnownType(typeof(VMwareVirtualMachineReplicationBackupDestination))]
    public class VirtualMachineBackupDestination
    {
    }

    /// <summary>
    /// Path is typed as the abstract FileSystemPath, so it arrives as either a LocalPath or a
    /// NetworkPath.
    /// </summary>
    [DataContract(Name = "VirtualMachineFileLevelBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelBackupDestination : VirtualMachineBackupDestination
    {
        [DataMember] public FileSystemPath Path { get; set; }
    }

    /// <summary>
    /// Derives from BackupJob, so every virtual machine backup job also carries the Job members
    /// plus Trigger, CanStart and CanConvertToPolicy. Those base members are written before Source
    /// and Destination.
    /// </summary>
    [DataContract(Name = "VirtualMachineBackupJob", Namespace = "http://alsanix/managementserver")]
    public abstract class VirtualMachineBackupJob : BackupJob
    {
        /// <summary>
        /// Source is declared as the abstract VirtualMachine, and Destination as the general
        /// VirtualMachineBackupDestination. A concrete subclass is needed in each slot to say which
        /// kind of machine and target is meant.
        /// </summary>
        [DataMember] public VirtualMachine Source { get; set; }
        [DataMember] public VirtualMachineBackupDestination Destination { get; set; }
    }

    [DataContract(Name = "VirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelBackupJob : VirtualMachineBackupJob
    {
        /// <summary>
        /// The VirtualMachineFileLevelBackupType enum has no DataContract attribute. Its contract
        /// name and namespace therefore come from the CLR type and namespace rather than an
        /// explicit name like the other enums here.
        /// </summary>
        [DataMember] public VirtualMachineFileLevelBackupType Type { get; set; }
        /// <summary>
        /// Holds one of KeepAllBackups, KeepTheMostRecentNumberOfBackups or DeleteOlderBackups, as
        /// listed on RetentionPolicy, or null.
        /// </summary>
        [DataMember] public RetentionPolicy RetentionPolicy { get; set; }
    }

    /// <summary>
    /// This abstract base holds only the name to restore the machine as. The hypervisor-specific
    /// subclasses add where to put it.
    /// </summary>
    [DataContract(Name = "VirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreDestination))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreDestination))]
    public abstract class VirtualMachineFileLevelRestoreDestination
    {
        [DataMember] public string VirtualMachineName { get; set; }
    }

    /// <summary>
    /// Adds the target Hyper-V host and the folder for the virtual disks. A restore to VMware uses
    /// the sibling type instead.
    /// </summary>
    [DataContract(Name = "HyperVVirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreDestination : VirtualMachineFileLevelRestoreDestination
    {
        [DataMember] public HyperVHypervisor Hypervisor { get; set; }
        [DataMember] public string VhdFolderPath { get; set; }
    }

    /// <summary>
    /// An empty abstract layer between RestoreJob and the file-level restore jobs. It adds no
    /// members to the wire form.
    /// </summary>
    [DataContract(Name = "VirtualMachineRestoreJob", Namespace = "http://alsanix/managementserver")]
    public abstract class VirtualMachineRestoreJob : RestoreJob
    {
    }

    /// <summary>
    /// Source and Destination are sent in alphabetical member order after all the Job members.
    /// </summary>
    [DataContract(Name = "VirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreJob : VirtualMachineRestoreJob
    {
        [DataMember] public VirtualMachineFileLevelRestoreSource Source { get; set; }
        [DataMember] public VirtualMachineFileLevelRestoreDestination Destination { get; set; }
    }

    /// <summary>
    /// Identifies what to restore: the backup by Guid and a path inside it.
    /// </summary>
    [DataContract(Name = "VirtualMachineFileLevelRestoreSource", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreSource
    {
        /// <summary>
        /// This is a Guid, unlike the long Job.JobId. A restore source cannot be looked up by a
        /// Job's numeric id.
        /// </summary>
        [DataMember] public Guid BackupJobId { get; set; }
        [DataMember] public FileSystemPath Path { get; set; }
    }

    /// <summary>
    /// Replication only needs the target hypervisor's Guid. The VMware subclass adds where on that
    /// host the copy goes.
    /// </summary>
    [DataContract(Name = "VirtualMachineReplicationBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineReplicationBackupDestination : VirtualMachineBackupDestination
    {
        [DataMember] public Guid HypervisorId { get; set; }
    }

    /// <summary>
    /// KeepNumberOfRecoverySnapshots is a plain int that defaults to 0 when unset.
    /// </summary>
    [DataContract(Name = "VirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineReplicationBackupJob : VirtualMachineBackupJob
    {
        [DataMember] public int KeepNumberOfRecoverySnapshots { get; set; }
    }

    /// <summary>
    /// Has no members of its own. The subclass type alone selects Hyper-V for a replication job.
    /// </summary>
    [DataContract(Name = "HyperVVirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineReplicationBackupJob : VirtualMachineReplicationBackupJob
    {
    }

    /// <summary>
    /// This is the abstract base of every restore job, used by GetActiveRestoreJob and
    /// StartRestoreJob. Its KnownType list is where RestorePolicy, FileLevelRestoreJob and the two
    /// hypervisor file-level restore jobs become acceptable in RestoreJob-typed slots.
    /// </summary>
    [DataContract(Name = "RestoreJob", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(FileLevelRestoreJob))]
    [KnownType(typeof(RestorePolicy))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [KnownType(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    public abstract class RestoreJob : Job
    {
    }

    /// <summary>
    /// Has no members of its own. Its Destination is expected to be the Hyper-V destination type,
    /// though the declared type allows either subclass.
    /// </summary>
    [DataContract(Name = "HyperVVirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob
    {
    }

    /// <summary>
    /// Besides the VMware host, this destination names a datastore by string and a folder as a
    /// VirtualObject. That folder carries its Parent chain up the tree.
    /// </summary>
    [DataContract(Name = "VMwareVirtualMachineFileLevelRestoreDestination", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreDestination : VirtualMachineFileLevelRestoreDestination
    {
        [DataMember] public VMwareHypervisor Hypervisor { get; set; }
        /// <summary>
        /// Typed as VirtualObject rather than a string path. The folder's position comes from its
        /// chain of Parent objects.
        /// </summary>
        [DataMember] public VirtualObject VirtualDatacenterFolderPath { get; set; }
        [DataMember] public string VirtualDatastoreName { get; set; }
    }

    /// <summary>
    /// Adds only the list of transport modes to the generic file-level restore job.
    /// </summary>
    [DataContract(Name = "VMwareVirtualMachineFileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob
    {
        /// <summary>
        /// Sent as an array whose order is kept on the wire. No VMwareTransportMode member has
        /// value 0, so an element left at its default has no name and cannot be serialized.
        /// </summary>
        [DataMember] public VMwareTransportMode[] TransportModes { get; set; }
    }

    /// <summary>
    /// The VMware form of the replication target: datastore, folder and the name for the replicated
    /// machine, on top of the inherited HypervisorId.
    /// </summary>
    [DataContract(Name = "VMwareVirtualMachineReplicationBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineReplicationBackupDestination : VirtualMachineReplicationBackupDestination
    {
        [DataMember] public string VirtualDatastoreName { get; set; }
        [DataMember] public VirtualObject VirtualDatacenterFolderPath { get; set; }
        [DataMember] public string VirtualMachineName { get; set; }
    }

    /// <summary>
    /// This is the abstract schedule base used by BackupJob.Trigger. It has no members; which
    /// concrete trigger is sent defines the schedule. A new trigger kind has to be added to this
    /// KnownType list before it can travel.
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

    /// <summary>
    /// Carries nothing. Its type name alone marks a job as having no schedule.
    /// </summary>
    [DataContract(Name = "NoTrigger", Namespace = "http://alsanix/managementserver")]
    public class NoTrigger : Trigger
    {
    }

    /// <summary>
    /// Holds the start time. Every repeating trigger derives from it, so each of them also carries
    /// StartDateTime, written before its own members.
    /// </summary>
    [DataContract(Name = "OneTimeTrigger", Namespace = "http://alsanix/managementserver")]
    public class OneTimeTrigger : Trigger
    {
        [DataMember] public DateTime StartDateTime { get; set; }
    }

    /// <summary>
    /// Minutes and Seconds are separate ints with no range enforced here, so nothing in this type
    /// stops a value such as 90 seconds.
    /// </summary>
    [DataContract(Name = "MinutesAndSecondsTrigger", Namespace = "http://alsanix/managementserver")]
    public class MinutesAndSecondsTrigger : OneTimeTrigger
    {
        [DataMember] public int Minutes { get; set; }
        [DataMember] public int Seconds { get; set; }
    }

    /// <summary>
    /// Adds only the week interval to the inherited StartDateTime.
    /// </summary>
    [DataContract(Name = "WeeklyTrigger", Namespace = "http://alsanix/managementserver")]
    public class WeeklyTrigger : OneTimeTrigger
    {
        [DataMember] public int Weeks { get; set; }
    }

    /// <summary>
    /// DayOfMonth is a byte, so any value from 0 to 255 can be sent. Nothing in this type limits it
    /// to a calendar day.
    /// </summary>
    [DataContract(Name = "MonthlyTrigger", Namespace = "http://alsanix/managementserver")]
    public class MonthlyTrigger : OneTimeTrigger
    {
        [DataMember] public byte DayOfMonth { get; set; }
        [DataMember] public int Months { get; set; }
    }

    /// <summary>
    /// Carries only the Hypervisor members. Its type name selects VMware when a Hypervisor is sent.
    /// </summary>
    [DataContract(Name = "VMwareHypervisor", Namespace = "http://alsanix/managementserver")]
    public class VMwareHypervisor : Hypervisor
    {
    }

    /// <summary>
    /// The only member it adds to VirtualMachine is the change block tracking flag, which defaults
    /// to false.
    /// </summary>
    [DataContract(Name = "VMwareVirtualMachine", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachine : VirtualMachine
    {
        [DataMember] public bool EnableChangeBlockTracking { get; set; }
    }

    /// <summary>
    /// An empty subclass whose name selects VMware for a file-level backup job.
    /// </summary>
    [DataContract(Name = "VMwareVirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelBackupJob : VirtualMachineFileLevelBackupJob
    {
    }

    /// <summary>
    /// An empty subclass whose name selects VMware for a replication backup job.
    /// </summary>
    [DataContract(Name = "VMwareVirtualMachineReplicationBackupJob", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineReplicationBackupJob : VirtualMachineReplicationBackupJob
    {
    }

    /// <summary>
    /// Extends RestoreMedia with the machine that was backed up and the backup job's Guid and name.
    /// It comes back from HandleGetRestoreMediaList through RestoreMedia's KnownType entry.
    /// </summary>
    [DataContract(Name = "VirtualMachineRestoreMedia", Namespace = "http://alsanix/managementserver")]
    public class VirtualMachineRestoreMedia : RestoreMedia
    {
        [DataMember] public VirtualMachine BackupSource { get; set; }
        [DataMember] public Guid BackupJobId { get; set; }
        [DataMember] public string BackupJobName { get; set; }
    }

    /// <summary>
    /// A concrete but empty base. Its KnownType list names the three retention kinds that can stand
    /// in a RetentionPolicy slot.
    /// </summary>
    [DataContract(Name = "RetentionPolicy", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(KeepAllBackups))]
    [KnownType(typeof(KeepTheMostRecentNumberOfBackups))]
    [KnownType(typeof(DeleteOlderBackups))]
    public class RetentionPolicy
    {
    }

    /// <summary>
    /// This abstract base has exactly two known subclasses, one for the current user and one
    /// carrying explicit credentials.
    /// </summary>
    [DataContract(Name = "RunAsUser", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(RunAsCurrentUser))]
    [KnownType(typeof(RunAsSpecifiedUser))]
    public abstract class RunAsUser
    {
    }

    /// <summary>
    /// Carries domain, user name and password as separate strings.
    /// </summary>
    [DataContract(Name = "RunAsSpecifiedUser", Namespace = "http://alsanix/managementserver")]
    public class RunAsSpecifiedUser : RunAsUser
    {
        [DataMember] public string Domain { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
    }

    /// <summary>
    /// Has no members. Its type name alone says to use the current user.
    /// </summary>
    [DataContract(Name = "RunAsCurrentUser", Namespace = "http://alsanix/managementserver")]
    public class RunAsCurrentUser : RunAsUser
    {
    }

    /// <summary>
    /// Its contract namespace is the BLL one, while its base RestoreJob is in a different one. Each
    /// class's members are written under its own namespace, so both stay as they are.
    /// HandleStartRestoreJob takes this type.
    /// </summary>
    [DataContract(Name = "RestorePolicy", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class RestorePolicy : RestoreJob
    {
        [DataMember] public RestoreMedia Media { get; set; }
        [DataMember] public string SessionName { get; set; }
        [DataMember] public RestorePolicySettings Settings { get; set; }
        /// <summary>
        /// An array of the base selection type. Only SelectionType and Path are guaranteed on each
        /// element.
        /// </summary>
        [DataMember] public BasePolicySelection[] Selections { get; set; }
    }

    /// <summary>
    /// Adds the restore options to the file filter, log, email and run-as members inherited from
    /// BasePolicySettings.
    /// </summary>
    [DataContract(Name = "RestorePolicySettings", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class RestorePolicySettings : BasePolicySettings
    {
        [DataMember] public bool RestoreACL { get; set; }
        [DataMember] public bool RestoreEmptyFolders { get; set; }
        [DataMember] public OverWriteMode RestoreFileExist { get; set; }
        /// <summary>
        /// RestoreLocation and RestoreRedirect are separate members. Nothing in this type ties a
        /// redirect path to RestoreToRedirectPath or blanks it for RestoreToOriginal.
        /// </summary>
        [DataMember] public RestoreLocation RestoreLocation { get; set; }
        [DataMember] public string RestoreRedirect { get; set; }
        /// <summary>
        /// Default value 0 is MoreDataToRestore, so a settings object that never sets this sends
        /// MoreDataToRestore.
        /// </summary>
        [DataMember] public RestoreFinalizeDatabase RestoreFinalize { get; set; }
    }

    /// <summary>
    /// The full history record sent by UpdateJobHistory3. JobType is the enum, but JobStatus is a
    /// raw byte, so values outside the JobStatus enum can still be sent.
    /// </summary>
    [DataContract(Name = "JobHistory", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class JobHistory
    {
        [DataMember] public long JobId { get; set; }
        [DataMember] public long AgentId { get; set; }
        [DataMember] public string JobName { get; set; }
        [DataMember] public JobType JobType { get; set; }
        /// <summary>
        /// A byte rather than the JobStatus enum. The enum's values 0 to 3 fit, for example Failed
        /// is 2, but any byte passes this type.
        /// </summary>
        [DataMember] public byte JobStatus { get; set; }
        [DataMember] public System.DateTime StartDateTime { get; set; }
        [DataMember] public DateTime? EndDateTime { get; set; }
        [DataMember] public long GroupId { get; set; }
        [DataMember] public string AgentGroupName { get; set; }
        [DataMember] public string AgentFriendlyName { get; set; }
        [DataMember] public bool HasLog { get; set; }
        [DataMember] public string BackupClientVersionNumber { get; set; }
        [DataMember] public long? SizeInBytes { get; set; }
        [DataMember] public long? NumberOfFiles { get; set; }
        [DataMember] public long? DurationInSeconds { get; set; }
    }

    /// <summary>
    /// Its lowercase name and database-model namespace match the service's entity type.
    /// GetLastJobHistory returns it, with JobType and Status as raw bytes.
    /// </summary>
    [DataContract(Name = "job_history", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class job_history
    {
        [DataMember] public long JobId { get; set; }
        [DataMember] public long AgentId { get; set; }
        [DataMember] public string JobName { get; set; }
        /// <summary>
        /// A raw byte. Cast to JobType, 1 reads as Restore and 5 as VirtualMachineFileLevelBackup.
        /// </summary>
        [DataMember] public byte JobType { get; set; }
        [DataMember] public byte Status { get; set; }
        [DataMember] public System.DateTime StartDateTime { get; set; }
        [DataMember] public DateTime? EndDateTime { get; set; }
        [DataMember] public long? SizeInBytes { get; set; }
        [DataMember] public long? NumberOfFiles { get; set; }
        [DataMember] public long? DurationInSeconds { get; set; }
    }

    /// <summary>
    /// Has the same fields that ReportBackupClientDetails sends as separate OS parameters, here
    /// grouped as a member of AgentSettings.
    /// </summary>
    [DataContract(Name = "OperatingSystemInformation", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class OperatingSystemInformation
    {
        [DataMember] public int PlatformId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Edition { get; set; }
        [DataMember] public string ServicePack { get; set; }
        [DataMember] public int Architecture { get; set; }
        [DataMember] public string Version { get; set; }
        /// <summary>
        /// Nullable, unlike PlatformId and Architecture, which go out as 0 when unset.
        /// </summary>
        [DataMember] public int? ProductType { get; set; }
    }

    /// <summary>
    /// A BackupPolicyDevice subclass, unrelated to AgentNetworkDevice despite the similar name. Its
    /// type name marks the policy's device kind.
    /// </summary>
    [DataContract(Name = "NetworkDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class NetworkDevice : BackupPolicyDevice
    {
    }

    /// <summary>
    /// Members take implicit values Backup = 0 through BackupVerify = 10, but they are sent by
    /// name. Inserting a member in the middle shifts the numbers that byte fields such as
    /// job_history.JobType rely on.
    /// </summary>
    [DataContract(Name="JobType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum JobType : byte {
        [EnumMember] Backup,
        [EnumMember] Restore,
        [EnumMember] Copy,
        [EnumMember] Import,
        [EnumMember] DisasterRecovery,
        [EnumMember] VirtualMachineFileLevelBackup,
        [EnumMember] VirtualMachineReplicationBackup,
        [EnumMember] VirtualMachineFileLevelRestore,
        [EnumMember] ImageRestore,
        [EnumMember] BackupRetention,
        [EnumMember] BackupVerify,
    }

    /// <summary>
    /// An int-backed enum with values 0 to 2. UpdateBackupLog defaults it to PlainText on the C#
    /// side.
    /// </summary>
    [DataContract(Name="LogFileType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum LogFileType {
        [EnumMember] PlainText,
        [EnumMember] Summary,
        [EnumMember] Details,
    }

    /// <summary>
    /// None is 0 and Summary is set to 2, so Detail follows as 3. No member has value 1, and a
    /// LogMode holding 1 cannot be serialized.
    /// </summary>
    [DataContract(Name="LogMode", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum LogMode : byte {
        [EnumMember] None,
        [EnumMember] Summary = 2,
        [EnumMember] Detail,
    }

    /// <summary>
    /// Implicit values 0 to 3, so the default is NotifyIfMessageErrorsorWarnings. The member names
    /// stay spelled as they are because the names are what travel.
    /// </summary>
    [DataContract(Name="LogNotifyOption", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum LogNotifyOption : byte {
        [EnumMember] NotifyIfMessageErrorsorWarnings,
        [EnumMember] NotifyIfErrorsOrWarnings,
        [EnumMember] NotifyIfErrors,
        [EnumMember] NotifyAlways,
    }

    /// <summary>
    /// Default 0 is NoOverwrite. A RestorePolicySettings that never sets RestoreFileExist asks not
    /// to overwrite.
    /// </summary>
    [DataContract(Name="OverWriteMode", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum OverWriteMode {
        [EnumMember] NoOverwrite,
        [EnumMember] OverwriteOlderTarget,
        [EnumMember] OverwriteAlways,
    }

    [DataContract(Name="RestoreFinalizeDatabase", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum RestoreFinalizeDatabase {
        [EnumMember] MoreDataToRestore,
        [EnumMember] FinalizeDatabaseRestore,
    }

    [DataContract(Name="RestoreLocation", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum RestoreLocation {
        [EnumMember] RestoreToOriginal,
        [EnumMember] RestoreToRedirectPath,
    }

    /// <summary>
    /// Sent by name as RestoreMedia.Type. The default 0 is Category.
    /// </summary>
    [DataContract(Name="RestoreMediaType", Namespace="http://alsanix/managementserver")]
    public enum RestoreMediaType {
        [EnumMember] Category,
        [EnumMember] Volume,
        [EnumMember] BackupSet,
    }

    /// <summary>
    /// Unlike its siblings, this enum's contract namespace is the service library's AgentService
    /// namespace. Used as the nullable RetentionType on BackupPolicySetting2.
    /// </summary>
    [DataContract(Name="RetentionTypes", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.Library.AgentService")]
    public enum RetentionTypes : byte {
        [EnumMember] RetentionWithDays,
        [EnumMember] RetentionWithMonths,
        [EnumMember] RetentionWithYears,
    }

    /// <summary>
    /// Two members, with the default 0 being ObnoLor. Used as BackupPolicySetting2.EmailServerType.
    /// </summary>
    [DataContract(Name="SMTPServerType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum SMTPServerType : byte {
        [EnumMember] ObnoLor,
        [EnumMember] Custom,
    }

    /// <summary>
    /// None = 0 through Monthly = 6. The kinds line up with the Trigger subclasses, but a
    /// BackupPolicySchedule uses this enum plus interval fields instead of a Trigger object.
    /// </summary>
    [DataContract(Name="ScheduleType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum ScheduleType : byte {
        [EnumMember] None,
        [EnumMember] OneTime,
        [EnumMember] Minute,
        [EnumMember] Hourly,
        [EnumMember] Daily,
        [EnumMember] Weekly,
        [EnumMember] Monthly,
    }

    /// <summary>
    /// Values start at 1, so zero is not a member.
    /// </summary>
    [DataContract(Name="VMwareTransportMode", Namespace="http://alsanix/managementserver")]
    public enum VMwareTransportMode : byte {
        [EnumMember] StorageAreaNetwork = 1,
        [EnumMember] HotAdd = 2,
        [EnumMember] SecureNetworkBlockDevice = 3,
        [EnumMember] NetworkBlockDevice = 4,
    }

    /// <summary>
    /// Carries EnumMember attributes but no DataContract. It is mapped with a contract name and
    /// namespace taken from the CLR type, not the explicit ones used by the other enums here.
    /// </summary>
    public enum VirtualMachineFileLevelBackupType : byte {
        [EnumMember] Full,
        [EnumMember] Incremental,
        [EnumMember] Differential,
    }

    /// <summary>
    /// Default 0 is SkipFile, which is what BasePolicySettings.VirusAction carries when it is never
    /// set.
    /// </summary>
    [DataContract(Name="VirusInfectedFileAction", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum VirusInfectedFileAction : byte {
        [EnumMember] SkipFile,
        [EnumMember] IgnoreWarning,
    }

    /// <summary>
    /// Sent and received in one call by SendReceiveAgentSettings, bundling OS facts, application
    /// facts and the device list.
    /// </summary>
    [DataContract(Name = "AgentSettings", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentSettings
    {
        [DataMember] public OperatingSystemInformation OperatingSystemInformation { get; set; }
        [DataMember] public ApplicationInformation ApplicationInformation { get; set; }
        /// <summary>
        /// Each element may be any AgentDevice subclass in AgentDevice's KnownType list. The array
        /// can also be null.
        /// </summary>
        [DataMember] public AgentDevice[] Devices { get; set; }
    }

    /// <summary>
    /// Type is a free string, so no enum limits its values.
    /// </summary>
    [DataContract(Name = "AgentSystemDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentSystemDevice : AgentDevice
    {
        [DataMember] public string Type { get; set; }
    }

    /// <summary>
    /// Has the most members of the device types: location, credentials, key and encryption flags,
    /// bandwidth settings and port.
    /// </summary>
    [DataContract(Name = "AgentXspDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentXspDevice : AgentDevice
    {
        [DataMember] public string RootPath { get; set; }
        [DataMember] public string IPAddress { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public bool SpecifyCredentials { get; set; }
        [DataMember] public string SecretKey { get; set; }
        [DataMember] public string SecretKeyHint { get; set; }
        /// <summary>
        /// A long, not the EncryptionType enum, so values outside that enum's members pass here
        /// unchanged.
        /// </summary>
        [DataMember] public long EncryptionType { get; set; }
        [DataMember] public bool SpecifySecretKey { get; set; }
        [DataMember] public bool ForceUsePasswordForKey { get; set; }
        [DataMember] public bool ForceSetSecretKey { get; set; }
        [DataMember] public bool ForceDESEncryption { get; set; }
        [DataMember] public string BackupDir { get; set; }
        [DataMember] public bool SendDeletedFiles { get; set; }
        [DataMember] public bool SecretBlockBackup { get; set; }
        /// <summary>
        /// BandwidthLimited, BandwidthValue and ThrottleValue are independent members. Nothing in
        /// this type clears the values when the flag is false.
        /// </summary>
        [DataMember] public bool BandwidthLimited { get; set; }
        [DataMember] public long BandwidthValue { get; set; }
        [DataMember] public long ThrottleValue { get; set; }
        /// <summary>
        /// A long rather than a port-sized type, so no range is enforced here.
        /// </summary>
        [DataMember] public long ServerPort { get; set; }
    }

    /// <summary>
    /// Returned by HandleUpdateBackupClientLicense and carried inside AgentSettings.
    /// </summary>
    [DataContract(Name = "ApplicationInformation", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class ApplicationInformation
    {
        [DataMember] public string Type { get; set; }
        [DataMember] public string VersionNumber { get; set; }
        [DataMember] public string LicenseType { get; set; }
        [DataMember] public string License { get; set; }
        /// <summary>
        /// Nullable here, while ReportBackupClientDetails sends backupClientOemId as a non-nullable
        /// int.
        /// </summary>
        [DataMember] public int? OemId { get; set; }
        [DataMember] public bool DeviceSettingsAreReadOnly { get; set; }
        [DataMember] public bool VirtualDashboardSupportedOs { get; set; }
        [DataMember] public bool IsVirtualMachineReplicationEnabled { get; set; }
        [DataMember] public bool IsVirtualMachineFileLevelBackupEnabled { get; set; }
    }

    /// <summary>
    /// A concrete job type that adds the schedule and two capability flags to Job. BackupPolicy and
    /// the virtual machine backup jobs build on it.
    /// </summary>
    [DataContract(Name = "BackupJob", Namespace = "http://alsanix/managementserver")]
    public class BackupJob : Job
    {
        /// <summary>
        /// Holds one of the Trigger subclasses or null.
        /// </summary>
        [DataMember] public Trigger Trigger { get; set; }
        [DataMember] public bool CanStart { get; set; }
        [DataMember] public bool CanConvertToPolicy { get; set; }
    }

    /// <summary>
    /// Its namespace differs from its base BackupJob's, so the two groups of members are written
    /// under separate namespaces. The KnownType entry lets a BackupPolicy-typed slot, such as the
    /// ActivateBackupPolicy argument, carry a BackupPolicy2.
    /// </summary>
    [DataContract(Name = "BackupPolicy", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(BackupPolicy2))]
    public class BackupPolicy : BackupJob
    {
        [DataMember] public BackupPolicyBasicData BasicData { get; set; }
        [DataMember] public BackupPolicyDevice Device { get; set; }
        [DataMember] public BackupPolicySchedule Schedule { get; set; }
        [DataMember] public BackupPolicySelection[] Selections { get; set; }
        [DataMember] public BackupPolicySetting Settings { get; set; }
        /// <summary>
        /// Typed with the database-model entity custom_selection, so its field names follow that
        /// entity.
        /// </summary>
        [DataMember] public custom_selection CustomSelection { get; set; }
    }

    /// <summary>
    /// Extends BackupPolicy only by replacing the Settings member with the richer
    /// BackupPolicySetting2. GetBackupPolicy2 and ActivateBackupPolicy2 use this type.
    /// </summary>
    [DataContract(Name = "BackupPolicy2", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicy2 : BackupPolicy
    {
        /// <summary>
        /// This property hides the inherited Settings rather than overriding it. Both stay data
        /// members, and the rename to Settings2 keeps the two as separate wire elements. Setting
        /// this property leaves base.Settings untouched, so code that reads the object as a
        /// BackupPolicy still sees the old member.
        /// </summary>
        [DataMember(Name = "Settings2")]
        public new BackupPolicySetting2 Settings { get; set; }
    }

    /// <summary>
    /// PolicyId, PolicyName and the dates identify a policy. GetBackupPolicies returns an array of
    /// just these records, not full policies.
    /// </summary>
    [DataContract(Name = "BackupPolicyBasicData", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicyBasicData
    {
        [DataMember] public long PolicyId { get; set; }
        [DataMember] public string PolicyName { get; set; }
        [DataMember] public string PolicyDescription { get; set; }
        [DataMember] public DateTime CreationDate { get; set; }
        [DataMember] public DateTime LastModified { get; set; }
        [DataMember] public bool IsInherited { get; set; }
        [DataMember] public string OwnerName { get; set; }
        /// <summary>
        /// An int with no enum type given here, so its values are not checked by this type.
        /// </summary>
        [DataMember] public int PolicySelectionType { get; set; }
    }

    /// <summary>
    /// A concrete base for the policy's target device. NetworkDevice and CloudStorageDevice differ
    /// from it only by type name.
    /// </summary>
    [DataContract(Name = "BackupPolicyDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(NetworkDevice))]
    [KnownType(typeof(CloudStorageDevice))]
    public class BackupPolicyDevice
    {
        [DataMember] public string ClassId { get; set; }
        [DataMember] public long PolicyId { get; set; }
        [DataMember] public string DevicePath { get; set; }
        [DataMember] public string MediaName { get; set; }
        [DataMember] public string SessionName { get; set; }
    }

    /// <summary>
    /// The schedule is written as a ScheduleType plus separate interval fields. The interval fields
    /// are nullable, so any that are unset go out as nil.
    /// </summary>
    [DataContract(Name = "BackupPolicySchedule", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicySchedule
    {
        [DataMember] public long PolicyId { get; set; }
        [DataMember] public ScheduleType ScheduleType { get; set; }
        [DataMember] public bool Randomize { get; set; }
        [DataMember] public DateTime FirstRunDateTime { get; set; }
        [DataMember] public int? IntervalSeconds { get; set; }
        [DataMember] public int? IntervalMinutes { get; set; }
        [DataMember] public int? IntervalHours { get; set; }
        [DataMember] public int? IntervalDays { get; set; }
        [DataMember] public int? IntervalWeeks { get; set; }
        [DataMember] public int? IntervalMonths { get; set; }
        [DataMember] public int? RandomizeRangeMinutes { get; set; }
        [DataMember] public byte? DayOfMonth { get; set; }
        /// <summary>
        /// A nullable flags value. For example, Monday and Wednesday together are 0x2 | 0x8 = 10.
        /// </summary>
        [DataMember] public DaysOfWeek? DaysOfWeek { get; set; }
        /// <summary>
        /// Non-nullable, so when never set it goes out as 0.
        /// </summary>
        [DataMember] public int MaximumRuntimeMinutes { get; set; }
    }

    /// <summary>
    /// Adds the owning policy id, plus group and agent ids, to the selection type and path of
    /// BasePolicySelection.
    /// </summary>
    [DataContract(Name = "BackupPolicySelection", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicySelection : BasePolicySelection
    {
        [DataMember] public long PolicyId { get; set; }
        /// <summary>
        /// GroupId and AgentId are internal, yet their DataMember attributes still make them part
        /// of the wire form. They are sent and received while code outside this assembly cannot
        /// read them.
        /// </summary>
        [DataMember] internal long? GroupId { get; set; }
        [DataMember] internal long? AgentId { get; set; }
    }

    /// <summary>
    /// Adds the backup options to the shared filter, log, email and run-as members. Its KnownType
    /// entry lets a BackupPolicy.Settings slot carry a BackupPolicySetting2.
    /// </summary>
    [DataContract(Name = "BackupPolicySetting", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(BackupPolicySetting2))]
    public class BackupPolicySetting : BasePolicySettings
    {
        [DataMember] public long PolicyId { get; set; }
        [DataMember] public bool BackupDeviceDLMEnable { get; set; }
        [DataMember] public bool IsDrSet { get; set; }
        [DataMember] public bool BackupForceDatabaseFull { get; set; }
        [DataMember] public bool BackupEnableVSS { get; set; }
        [DataMember] public bool BackupACL { get; set; }
        /// <summary>
        /// The bool form of the verify option. BackupPolicySetting2 hides it with a
        /// BackupVerifyMode sent as BackupVerify2, and both values travel side by side.
        /// </summary>
        [DataMember] public bool BackupVerify { get; set; }
        [DataMember] public bool BackupEncryptFiles { get; set; }
        [DataMember] public bool BackupCompressFiles { get; set; }
        [DataMember] public bool BackupEjectMedia { get; set; }
        [DataMember] public BackupWriteMode BackupWriteMode { get; set; }
        [DataMember] public bool BackupEmptyFolders { get; set; }
        [DataMember] public BackupType BackupType { get; set; }
        /// <summary>
        /// ChunkSize is an int with no unit or range stated here.
        /// </summary>
        [DataMember] public int ChunkSize { get; set; }
        /// <summary>
        /// DRImageType is a nullable int, and DRBaseImageFilePath is a string with no link enforced
        /// between the two.
        /// </summary>
        [DataMember] public int? DRImageType { get; set; }
        [DataMember] public string DRBaseImageFilePath { get; set; }
        /// <summary>
        /// Typed with the EncryptionType enum here, unlike the long used by AgentXspDevice.
        /// </summary>
        [DataMember] public EncryptionType EncryptionType { get; set; }
    }

    [DataContract(Name = "BackupPolicySetting2", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicySetting2 : BackupPolicySetting
    {
        /// <summary>
        /// This hides the inherited bool BackupVerify. The Name BackupVerify2 keeps the two apart
        /// on the wire, so the bool and the mode are both sent and can disagree. Code reading the
        /// object as a BackupPolicySetting sees only the bool.
        /// </summary>
        [DataMember(Name = "BackupVerify2")]
        public new BackupVerifyMode BackupVerify { get; set; }
        [DataMember] public AfterBackupAction AfterBackupAction { get; set; }
        [DataMember] public string EmailSubject { get; set; }
        [DataMember] public SMTPServerType EmailServerType { get; set; }
        /// <summary>
        /// RetentionType and RetentionPeriod are both nullable and set independently. A byte period
        /// can carry 0 to 255, and nothing here checks it against the chosen type.
        /// </summary>
        [DataMember] public RetentionTypes? RetentionType { get; set; }
        [DataMember] public byte? RetentionPeriod { get; set; }
    }

    /// <summary>
    /// Full = 0 through Snapshot = 3. A BackupType holding any other number has no member name and
    /// cannot be serialized.
    /// </summary>
    [DataContract(Name = "BackupType", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupType : byte
    {
        [EnumMember] Full = 0x0,
        [EnumMember] Incremental = 0x1,
        [EnumMember] Differential = 0x2,
        [EnumMember] Snapshot = 0x3,
    }

    /// <summary>
    /// Three modes where the base setting has only a bool. The default None is 0.
    /// </summary>
    [DataContract(Name = "BackupVerifyMode", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupVerifyMode : byte
    {
        [EnumMember] None = 0x0,
        [EnumMember] Quick = 0x1,
        [EnumMember] Full = 0x2,
    }

    /// <summary>
    /// Default Append is 0, so a setting that never sets BackupWriteMode asks to append.
    /// </summary>
    [DataContract(Name = "BackupWriteMode", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupWriteMode : byte
    {
        [EnumMember] Append = 0x0,
        [EnumMember] OverWrite = 0x1
    }

    /// <summary>
    /// SelectionType is a free string and Path a plain string. Subclasses add ids but no rules.
    /// </summary>
    [DataContract(Name = "BasePolicySelection", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BasePolicySelection
    {
        [DataMember] public string SelectionType { get; set; }
        [DataMember] public string Path { get; set; }
    }

    /// <summary>
    /// The shared settings of backup and restore policies. Its KnownType list lets
    /// HandleTestEmailSettings, which takes this base, receive a backup or restore settings object
    /// as it is.
    /// </summary>
    [DataContract(Name = "BasePolicySettings", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(BackupPolicySetting))]
    [KnownType(typeof(BackupPolicySetting2))]
    [KnownType(typeof(RestorePolicySettings))]
    public class BasePolicySettings
    {
        [DataMember] public string IncludeMask { get; set; }
        [DataMember] public string ExcludeMask { get; set; }
        [DataMember] public DateTime? DateCreatedStart { get; set; }
        [DataMember] public DateTime? DateCreatedEnd { get; set; }
        [DataMember] public DateTime? DateModifiedStart { get; set; }
        [DataMember] public DateTime? DateModifiedEnd { get; set; }
        [DataMember] public DateTime? DateAccessedStart { get; set; }
        [DataMember] public DateTime? DateAccessedEnd { get; set; }
        [DataMember] public long? FileSizeMin { get; set; }
        [DataMember] public long? FileSizeMax { get; set; }
        /// <summary>
        /// A nullable flags value. Excluding read-only and hidden files is ReadOnly | Hidden = 0x1
        /// | 0x2 = 3.
        /// </summary>
        [DataMember] public ExcludeAttributes? ExcludeAttributes { get; set; }
        /// <summary>
        /// The member is named LogWriteOption but typed LogMode. Its wire name is the member name,
        /// so renaming the property would change the contract.
        /// </summary>
        [DataMember] public LogMode LogWriteOption { get; set; }
        [DataMember] public LogNotifyOption LogNotifyOption { get; set; }
        [DataMember] public bool PrintLog { get; set; }
        [DataMember] public bool EmailLog { get; set; }
        [DataMember] public bool EmailLogAttachment { get; set; }
        [DataMember] public string EmailSendTo { get; set; }
        [DataMember] public string EmailSendCc { get; set; }
        [DataMember] public string EmailSendName { get; set; }
        [DataMember] public string EmailSendFrom { get; set; }
        [DataMember] public string EmailSMTPHost { get; set; }
        /// <summary>
        /// The port and the other SMTP options are nullable, so unset ones are sent as nil rather
        /// than 0 or false.
        /// </summary>
        [DataMember] public int? EmailSMTPPort { get; set; }
        [DataMember] public bool? EmailSMTPAuthenticate { get; set; }
        [DataMember] public string EmailSMTPUserName { get; set; }
        [DataMember] public string EmailSMTPPassword { get; set; }
        [DataMember] public bool? EmailUseSsl { get; set; }
        [DataMember] public int? EmailRetries { get; set; }
        [DataMember] public int? EmailTimeout { get; set; }
        [DataMember] public string SecretKey { get; set; }
        /// <summary>
        /// RunAsLoggedIn sits beside separate domain, user and password strings. Nothing in this
        /// type clears the credentials when the flag is true.
        /// </summary>
        [DataMember] public bool RunAsLoggedIn { get; set; }
        [DataMember] public string RunAsDomain { get; set; }
        [DataMember] public string RunAsUser { get; set; }
        [DataMember] public string RunAsPassword { get; set; }
        [DataMember] public string RunBefore { get; set; }
        [DataMember] public string RunAfter { get; set; }
        [DataMember] public string NetworkCredentialsDomain { get; set; }
        [DataMember] public string NetworkCredentialsUser { get; set; }
        [DataMember] public string NetworkCredentialsPassword { get; set; }
        /// <summary>
        /// VirusEnabled and VirusAction are independent. VirusAction still defaults to SkipFile
        /// when scanning is off.
        /// </summary>
        [DataMember] public bool VirusEnabled { get; set; }
        [DataMember] public VirusInfectedFileAction VirusAction { get; set; }
    }

    /// <summary>
    /// Adds no members. Its type name marks the policy's device as cloud storage.
    /// </summary>
    [DataContract(Name = "CloudStorageDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class CloudStorageDevice : BackupPolicyDevice
    {
    }

    /// <summary>
    /// Adds a day interval and a non-nullable DaysOfWeek, so an unset DailyTrigger sends the value
    /// 0, which no single flag names.
    /// </summary>
    [DataContract(Name = "DailyTrigger", Namespace = "http://alsanix/managementserver")]
    public class DailyTrigger : OneTimeTrigger
    {
        [DataMember] public int Days { get; set; }
        [DataMember] public DaysOfWeek DaysOfWeek { get; set; }
    }

    /// <summary>
    /// Each day is one bit, from Sunday at 0x1 to Saturday at 0x40. All seven together are 0x7F =
    /// 127. As a flags enum, combined values travel as the names of the set bits, and a bit above
    /// 0x40 has no name.
    /// </summary>
    [DataContract(Name = "DaysOfWeek", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [Flags]
    public enum DaysOfWeek : byte
    {
        [EnumMember] Sunday = 0x1,
        [EnumMember] Monday = 0x2,
        [EnumMember] Tuesday = 0x4,
        [EnumMember] Wednesday = 0x8,
        [EnumMember] Thursday = 0x10,
        [EnumMember] Friday = 0x20,
        [EnumMember] Saturday = 0x40
    }

    /// <summary>
    /// Its TimeSpan member is written in the XML duration form by the data contract serializer. For
    /// example, 30 days goes out as P30D.
    /// </summary>
    [DataContract(Name = "DeleteOlderBackups", Namespace = "http://alsanix/managementserver")]
    public class DeleteOlderBackups : RetentionPolicy
    {
        [DataMember] public TimeSpan TimeSpan { get; set; }
    }

    /// <summary>
    /// The values are not contiguous: None = 0, Blowfish = 1, then AES128 = 9, AES192 = 10 and
    /// AES256 = 11. A value of 2 through 8 has no member.
    /// </summary>
    [DataContract(Name = "EncryptionType", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum EncryptionType : byte
    {
        [EnumMember] None = 0x0,
        [EnumMember] Blowfish = 0x1,
        [EnumMember] AES128 = 0x09,
        [EnumMember] AES192 = 0x0A,
        [EnumMember] AES256 = 0x0B,
    }

    /// <summary>
    /// Three single-bit flags. All three together are 0x7, and any higher bit cannot be named.
    /// </summary>
    [DataContract(Name = "ExcludeAttributes", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [Flags]
    public enum ExcludeAttributes : byte
    {
        [EnumMember] ReadOnly = 0x1,
        [EnumMember] Hidden = 0x2,
        [EnumMember] System = 0x4
    }

    /// <summary>
    /// Has no members of its own. It is accepted in RestoreJob slots through RestoreJob's KnownType
    /// list.
    /// </summary>
    [DataContract(Name = "FileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class FileLevelRestoreJob : RestoreJob
    {
    }

    /// <summary>
    /// Abstract, so a FileSystemPath slot carries either a LocalPath or a NetworkPath.
    /// </summary>
    [DataContract(Name = "FileSystemPath", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(LocalPath))]
    [KnownType(typeof(NetworkPath))]
    public abstract class FileSystemPath
    {
        [DataMember] public string Path { get; set; }
    }

    /// <summary>
    /// Adds only the hour interval to the inherited start time.
    /// </summary>
    [DataContract(Name = "HourlyTrigger", Namespace = "http://alsanix/managementserver")]
    public class HourlyTrigger : OneTimeTrigger
    {
        [DataMember] public int Hours { get; set; }
    }

    /// <summary>
    /// IsLocal is the only member it adds to the Hypervisor fields. The VMware subclass adds none.
    /// </summary>
    [DataContract(Name = "HyperVHypervisor", Namespace = "http://alsanix/managementserver")]
    public class HyperVHypervisor : Hypervisor
    {
        [DataMember] public bool IsLocal { get; set; }
    }

    [DataContract(Name = "HyperVVirtualMachine", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachine : VirtualMachine
    {
    }

    [DataContract(Name = "HyperVVirtualMachineFileLevelBackupJob", Namespace = "http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelBackupJob : VirtualMachineFileLevelBackupJob
    {
    }

    /// <summary>
    /// The abstract base for hypervisor connections. AddHypervisor returns the Guid that
    /// DeleteHypervisor and GetVirtualObjects take, and UpdateHypervisor sends the whole object
    /// back.
    /// </summary>
    [DataContract(Name = "Hypervisor", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VMwareHypervisor))]
    [KnownType(typeof(HyperVHypervisor))]
    public abstract class Hypervisor
    {
        [DataMember] public Guid HypervisorId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
    }

    /// <summary>
    /// Its lowercase name and database-model namespace match the entity type.
    /// BackupPolicy.CustomSelection uses it.
    /// </summary>
    [DataContract(Name = "custom_selection", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class custom_selection
    {
        [DataMember] public long CustomSelectionId { get; set; }
        [DataMember] public string CustomSelectionName { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string IncludeMask { get; set; }
        [DataMember] public string ExcludeMask { get; set; }
        [DataMember] public int CustomSelectionType { get; set; }
    }

    /// <summary>
    /// One path of a custom selection, returned as an array by GetCustomSelectionPaths.
    /// </summary>
    [DataContract(Name = "custom_selection_paths", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class custom_selection_paths
    {
        [DataMember] public long CustomSelectionPathId { get; set; }
        [DataMember] public long CustomSelectionId { get; set; }
        [DataMember] public string SelectionType { get; set; }
        [DataMember] public string SelectionPath { get; set; }
        /// <summary>
        /// Each element holds its own custom_selection. Ten paths of one selection carry that
        /// selection's data ten times unless the sender leaves this member null.
        /// </summary>
        [DataMember] public virtual custom_selection custom_selection { get; set; }
    }

    /// <summary>
    /// One entry of a browse result. SizeInBytes and Modified are nullable, so entries that have
    /// neither, such as folders, can send nil.
    /// </summary>
    [DataContract(Name = "BackupSourceObject", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupSourceObject
    {
        [DataMember] public BackupSourceObjectType Type { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public long? SizeInBytes { get; set; }
        [DataMember] public DateTime? Modified { get; set; }
    }

    /// <summary>
    /// The values run 0 to 3 in sequence, not as bit flags. HandleGetBackupSourceObjects takes its
    /// type filter as a plain int rather than this enum.
    /// </summary>
    [DataContract(Name = "BackupSourceObjectType", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupSourceObjectType : int
    {
        [EnumMember] File = 0,
        [EnumMember] Folder = 1,
        [EnumMember] PluginFolder = 2,
        [EnumMember] Plugin = 3,
    }

    /// <summary>
    /// HasChildren lets a caller know whether a path can be opened further without asking for its
    /// children first.
    /// </summary>
    [DataContract(Name = "BackupDestinationObject", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupDestinationObject
    {
        [DataMember] public string Path { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool HasChildren { get; set; }
    }

    /// <summary>
    /// Returned by HandleStartRestoreJob. The default 0 is Success, so a zeroed value reads as
    /// success.
    /// </summary>
    [DataContract(Name = "StartJobStatus", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum StartJobStatus : int
    {
        [EnumMember] Success = 0,
        [EnumMember] AgentBusy = 1,
        [EnumMember] ClientOffline = 2,
        [EnumMember] UnspecifiedError = 3
    }

    /// <summary>
    /// Started = 0 through Stopped = 3. UpdateJobHistory takes this enum, while UpdateJobHistory2
    /// and JobHistory take the same value as a raw byte.
    /// </summary>
    [DataContract(Name = "JobStatus", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum JobStatus : byte
    {
        [EnumMember] Started = 0,
        [EnumMember] Completed,
        [EnumMember] Failed,
        [EnumMember] Stopped
    }

    /// <summary>
    /// Status text and status type as two strings. They have the same names as AgentDevice's status
    /// members.
    /// </summary>
    [DataContract(Name = "DeviceActionResult", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class DeviceActionResult
    {
        [DataMember] public string DeviceStatus { get; set; }
        [DataMember] public string DeviceStatusType { get; set; }
    }

    [DataContract(Name = "CheckCredentialResult", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class CheckCredentialResult
    {
        /// <summary>
        /// IsValid plus a free-text Message, returned by HandleCheckDeviceCredential.
        /// </summary>
        [DataMember] public bool IsValid { get; set; }
        [DataMember] public string Message { get; set; }
    }

    [DataContract(Name = "CallbackActionResult", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class CallbackActionResult
    {
        /// <summary>
        /// Success plus a free-text Message, returned by HandleEmptyAgentXspDeviceTemporaryFolder.
        /// </summary>
        [DataMember] public bool Success { get; set; }
        [DataMember] public string Message { get; set; }
    }

    /// <summary>
    /// Bit flags passed to GetVirtualObjects to pick which kinds to list. Datastores plus machines
    /// are 1 | 4 = 5, and all three kinds are 7.
    /// </summary>
    [Flags]
    [DataContract(Name = "VirtualObjectTypes", Namespace = "http://alsanix/managementserver")]
    public enum VirtualObjectTypes : byte
    {
        [EnumMember] Datastore = 1,
        [EnumMember] Folder = 2,
        [EnumMember] VirtualMachine = 4
    }

    /// <summary>
    /// A progress snapshot returned by GetRunningJob. The finished, processed and selected counts
    /// for bytes, directories and files are separate longs.
    /// </summary>
    [DataContract(Name = "RunningJob", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL.Jobs")]
    public class RunningJob
    {
        [DataMember] public long BytesFinished { get; set; }
        [DataMember] public long BytesProcessed { get; set; }
        [DataMember] public long BytesSelected { get; set; }
        [DataMember] public string DestinationPath { get; set; }
        [DataMember] public long DirectoriesFinished { get; set; }
        [DataMember] public long DirectoriesProcessed { get; set; }
        [DataMember] public long DirectoriesSelected { get; set; }
        [DataMember] public long ElapsedTimeInSeconds { get; set; }
        [DataMember] public DateTime EstimatedCompletion { get; set; }
        [DataMember] public long EstimatedTimeRemainingInSeconds { get; set; }
        [DataMember] public string CurrentFileNameBeingProcessed { get; set; }
        [DataMember] public long CurrentFileSizeBeingProcessedInBytes { get; set; }
        [DataMember] public long FilesFinished { get; set; }
        [DataMember] public long FilesProcessed { get; set; }
        [DataMember] public long FilesSelected { get; set; }
        [DataMember] public string JobName { get; set; }
        /// <summary>
        /// JobType and State are raw bytes, not enums. A JobType of 0 reads as Backup when cast to
        /// JobType.
        /// </summary>
        [DataMember] public byte JobType { get; set; }
        [DataMember] public byte State { get; set; }
        [DataMember] public string RunningStatus { get; set; }
        [DataMember] public long TransferRateInBytesPerSecond { get; set; }
    }

    /// <summary>
    /// A fault detail type named in the FaultContract lists of IAgentService. Its only member is a
    /// Message string.
    /// </summary>
    [DataContract(Name = "ServiceFault", Namespace = "http://alsanix/managementserver")]
    public class ServiceFault
    {
        [DataMember] public string Message { get; set; }
    }

    /// <summary>
    /// Named in the callback operations' FaultContract lists. It has the same single Message member
    /// as ServiceFault but is a separate type, so the caller can catch it as its own typed fault.
    /// </summary>
    [DataContract(Name = "BackupClientBusyFault", Namespace = "http://alsanix/managementserver")]
    public class BackupClientBusyFault
    {
        [DataMember] public string Message { get; set; }
    }

    /// <summary>
    /// The validation fault type, with its contract name and namespace matching the validation
    /// library. It carries a list of ValidationDetail entries.
    /// </summary>
    [DataContract(Name = "ValidationFault", Namespace = "http://www.microsoft.com/practices/EnterpriseLibrary/2007/01/wcf/validation")]
    public class ValidationFault
    {
        [DataMember] public ValidationDetail[] Details { get; set; }
    }

    [DataContract(Name = "ValidationDetail", Namespace = "http://www.microsoft.com/practices/EnterpriseLibrary/2007/01/wcf/validation")]
    public class ValidationDetail
    {
        [DataMember] public string Key { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string Tag { get; set; }
    }

    /// <summary>
    /// ConfigurationName sets the contract name that endpoint configuration must use, and
    /// CallbackContract makes this a duplex contract whose callbacks the agent serves. Two-way
    /// operations may answer with a ServiceFault or ValidationFault. The one-way ones declare no
    /// faults and return nothing, as one-way operations cannot.
    /// </summary>
    [ServiceContract(Namespace = "http://alsanix/managementserver", Name = "IAgentService", ConfigurationName = "AgentService.IAgentService", CallbackContract = typeof(IAgentServiceCallback))]
    public interface IAgentService
    {
        /// <summary>
        /// A two-way call: the caller waits for the reply, so a ServiceFault or ValidationFault
        /// from the service surfaces as an exception.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void SendMessage(Guid agentGuid, string message);

        /// <summary>
        /// Returns a Guid from the service. The defaultGroupHierarchy default of "" exists only on
        /// the C# side, so the value is always sent on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        Guid Subscribe(Guid agentGuid, string machineName, string defaultGroupHierarchy = "");

        /// <summary>
        /// Marked one-way, so the call returns without waiting for the service and no fault from
        /// the service reaches the caller.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Unsubscribe(Guid agentGuid);

        /// <summary>
        /// Also one-way. The caller gets no reply, so a failure at the service is not reported back
        /// through this call.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void KeepConnection(Guid agentGuid);

        [OperationContract(IsOneWay = true)]
        void ReportNsServiceStatus(Guid agentGuid, bool nsServiceIsAvailable);

        /// <summary>
        /// Returns a long id. UpdateJobHistory, UpdateJobHistory2 and UpdateBackupLog later take a
        /// jobID of the same type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        long ReportNewJobHistory(Guid agentGuid, JobType jobType, string jobName, DateTime startDateTime);

        /// <summary>
        /// UpdateJobHistory takes the JobStatus enum, UpdateJobHistory2 a raw byte, and
        /// UpdateJobHistory3 a whole JobHistory record. These are three separate operations on the
        /// contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void UpdateJobHistory(Guid agentGuid, long jobID, JobStatus jobStatus, DateTime endDateTime);

        /// <summary>
        /// The status is a raw byte, so values outside the JobStatus enum can be sent, which the
        /// enum form of UpdateJobHistory cannot serialize.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void UpdateJobHistory2(Guid agentGuid, long jobID, byte jobStatus, DateTime endDateTime);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void UpdateJobHistory3(Guid agentGuid, JobHistory jobHistory);

        /// <summary>
        /// Returns the database-model job_history type rather than JobHistory, so JobType and
        /// Status arrive as bytes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        job_history GetLastJobHistory(Guid agentGuid);

        /// <summary>
        /// Nullable, so the service can answer with nil when it has no date to report.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        DateTime? GetLastReportedJobHistoryDateTime(Guid agentGuid);

        /// <summary>
        /// The log travels as one byte array in the message, so its size counts against the
        /// binding's message limits. The PlainText default applies only to C# callers.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void UpdateBackupLog(Guid agentGuid, long jobID, byte[] jobLog, LogFileType logFileType = LogFileType.PlainText);

        /// <summary>
        /// Returns only the basic data of each policy. GetBackupPolicy or GetBackupPolicy2 fetches
        /// a full policy by its id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        BackupPolicyBasicData[] GetBackupPolicies(Guid agentGuid);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        BackupPolicy GetBackupPolicy(Guid agentGuid, long policyID);

        /// <summary>
        /// Returns the BackupPolicy2 form, whose Settings2 member carries the extended settings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        BackupPolicy2 GetBackupPolicy2(Guid agentGuid, long policyID);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        custom_selection_paths[] GetCustomSelectionPaths(Guid agentGuid, long customSelectionId);

        /// <summary>
        /// One-way, with twelve positional parameters that mirror OperatingSystemInformation and
        /// ApplicationInformation. Because they are positional, swapping two strings still
        /// compiles.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReportBackupClientDetails(Guid agentGuid, int osPlatformId, string osName, string osEdition, string osServicePack,
            int osArchitecture, string osVersion, string backupClientType, string backupClientVersionNumber, string backupClientLicenseType,
            string backupClientLicense, int backupClientOemId);

        [OperationContract(IsOneWay = true)]
        void ReportBackupClientXSPAccount(Guid agentGuid, string backupClientXSPAccount);

        /// <summary>
        /// ActivateBackupPolicy takes a BackupPolicy, which through its KnownType may also be a
        /// BackupPolicy2. ActivateBackupPolicy2 declares the derived type directly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void ActivateBackupPolicy(Guid agentGuid, BackupPolicy clientBackupPolicy, string userName);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void ActivateBackupPolicy2(Guid agentGuid, BackupPolicy2 clientBackupPolicy, string userName);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice);

        /// <summary>
        /// The device type is a plain int and the device is named by its id on the management
        /// server.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        void UpdateDeviceStatus(Guid agentGuid, int deviceType, long deviceIdOnManagementServer, string deviceStatusType, string deviceStatus);

        /// <summary>
        /// The agent sends its AgentSettings and receives an AgentSettings back in the same call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ValidationFault))]
        AgentSettings SendReceiveAgentSettings(Guid agentGuid, AgentSettings agentSettings);
    }

    /// <summary>
    /// The calls the management service makes on an agent. Two-way calls may answer with an AgentFault or a
    /// BackupClientBusyFault.
    /// </summary>
    public interface IAgentServiceCallback
    {
        /// <summary>
        /// One-way: the service does not wait, and the agent cannot return a fault.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void HandleMessage(string message);

        /// <summary>
        /// Explicitly two-way despite returning void, so the caller waits for the agent's reply and
        /// a dropped agent surfaces as an exception or timeout.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void Ping();

        /// <summary>
        /// The type filter is a plain int, not BackupSourceObjectType.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        BackupSourceObject[] HandleGetBackupSourceObjects(string path, int backupSourceObjectsTypesFlags);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        BackupDestinationObject[] HandleGetBackupDestinationObjects(string path, int types);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        string[] HandleGetBackupJobs();

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void HandleStartBackupJob(string jobName);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void HandleStopJob(long jobID);

        /// <summary>
        /// Takes a RestoreMedia and returns an array of them. Elements may be
        /// VirtualMachineRestoreMedia through RestoreMedia's KnownType entry.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        RestoreMedia[] HandleGetRestoreMediaList(RestoreMedia restoreMedia);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        BackupSourceObject[] HandleGetRestoreObjects(RestoreMedia media, string sessionName, string path, string secretKey);

        /// <summary>
        /// Answers with a StartJobStatus value when the call completes, and with a typed fault when
        /// it fails.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        StartJobStatus HandleStartRestoreJob(RestorePolicy restorePolicy);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void HandleBackupPoliciesChanged();

        /// <summary>
        /// The settings argument may be any BasePolicySettings subclass, so a full backup or
        /// restore settings object can be passed to test its email members.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        bool HandleTestEmailSettings(BasePolicySettings settings);

        /// <summary>
        /// The password parameter is named encryptedPassword. This signature only carries it as a
        /// string.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        bool HandleTestCredentials(string domainName, string userName, string encryptedPassword);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        string[] HandleGetClientBackupPolicies();

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void HandleActivateClientBackupPolicy(string userName, string clientPolicyName);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        AgentDevice[] HandleGetAgentDevices();

        /// <summary>
        /// Adding, updating and deleting devices each take an AgentDevice subclass and answer with
        /// a DeviceActionResult.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        DeviceActionResult HandleAddNewDevice(AgentDevice newDevice);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        DeviceActionResult HandleUpdateDevice(AgentDevice updatedDevice);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        DeviceActionResult HandleDeleteDevice(AgentDevice deviceToDelete);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        CheckCredentialResult HandleCheckDeviceCredential(AgentDevice device);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        CallbackActionResult HandleEmptyAgentXspDeviceTemporaryFolder(AgentXspDevice xSPDevice);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        ApplicationInformation HandleUpdateBackupClientLicense(string licenseKey);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        bool HandleRestartBackupService();

        /// <summary>
        /// The hypervisor and job operations below carry no Handle prefix but have the same two
        /// fault contracts as the others.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        Hypervisor[] GetHypervisors();

        /// <summary>
        /// Returns the Guid that DeleteHypervisor, UpdateHypervisor and GetVirtualObjects later
        /// identify the hypervisor by.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        Guid AddHypervisor(Hypervisor hypervisor, bool testConnection);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void DeleteHypervisor(Guid hypervisorId);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void UpdateHypervisor(Hypervisor hypervisor);

        /// <summary>
        /// A null parent asks for objects at the top of the tree. A non-null one is sent with its
        /// full Parent chain. The flags choose the kinds, for example 4 for machines only.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        VirtualObject[] GetVirtualObjects(Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        BackupJob[] GetBackupJobs();

        /// <summary>
        /// GetJobs returns Job elements of any listed subclass, while GetBackupJobs returns
        /// BackupJob elements only.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        Job[] GetJobs();

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        Job GetJob(long jobId);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        RunningJob GetRunningJob(long jobId);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        RestoreJob GetActiveRestoreJob();

        /// <summary>
        /// Returns the new job's long id, which GetJob, GetRunningJob, DeleteJob, StartBackupJob
        /// and StopJob take.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        long AddJob(Job job);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void UpdateJob(Job job);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void DeleteJob(long jobId);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void StartBackupJob(long backupJobId);

        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        void StopJob(long backupJobId);

        /// <summary>
        /// Returns a long for the started restore, unlike HandleStartRestoreJob, which returns a
        /// StartJobStatus.
        /// </summary>
        [OperationContract, FaultContract(typeof(AgentFault)), FaultContract(typeof(BackupClientBusyFault))]
        long StartRestoreJob(RestoreJob restoreJob);
    }

    /// <summary>
    /// Combines the contract with IClientChannel, so a channel made for IAgentService can also be
    /// opened, closed and aborted through one reference.
    /// </summary>
    public interface IAgentServiceChannel : IAgentService, IClientChannel
    {
    }

    public partial class AgentServiceClient : DuplexClientBase<IAgentService>, IAgentService
    {
        /// <summary>
        /// The callback instance wraps the agent-side object that serves IAgentServiceCallback.
        /// With no binding or address given, the base class reads the endpoint for the contract
        /// from configuration.
        /// </summary>
        public AgentServiceClient(InstanceContext callbackInstance) : base(callbackInstance)
        {
        }

        /// <summary>
        /// Takes the binding and address in code, so no endpoint configuration is read. The
        /// callback instance serves incoming calls as in the other constructor.
        /// </summary>
        public AgentServiceClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(callbackInstance, binding, remoteAddress)
        {
        }

        /// <summary>
        /// Each member forwards straight to Channel with the same arguments, adding no checks or
        /// retries. Faults and communication errors reach the caller as thrown from the channel,
        /// and a faulted client cannot be reused.
        /// </summary>
        public void SendMessage(Guid agentGuid, string message) => Channel.SendMessage(agentGuid, message);
        /// <summary>
        /// The default of "" is repeated here. A C# caller that omits the argument sends an empty
        /// hierarchy string rather than nil.
        /// </summary>
        public Guid Subscribe(Guid agentGuid, string machineName, string defaultGroupHierarchy = "") => Channel.Subscribe(agentGuid, machineName, defaultGroupHierarchy);
        public void Unsubscribe(Guid agentGuid) => Channel.Unsubscribe(agentGuid);
        public void KeepConnection(Guid agentGuid) => Channel.KeepConnection(agentGuid);
        public void ReportNsServiceStatus(Guid agentGuid, bool nsServiceIsAvailable) => Channel.ReportNsServiceStatus(agentGuid, nsServiceIsAvailable);
        public long ReportNewJobHistory(Guid agentGuid, JobType jobType, string jobName, DateTime startDateTime) => Channel.ReportNewJobHistory(agentGuid, jobType, jobName, startDateTime);
        public void UpdateJobHistory(Guid agentGuid, long jobID, JobStatus jobStatus, DateTime endDateTime) => Channel.UpdateJobHistory(agentGuid, jobID, jobStatus, endDateTime);
        public void UpdateJobHistory2(Guid agentGuid, long jobID, byte jobStatus, DateTime endDateTime) => Channel.UpdateJobHistory2(agentGuid, jobID, jobStatus, endDateTime);
        public void UpdateJobHistory3(Guid agentGuid, JobHistory jobHistory) => Channel.UpdateJobHistory3(agentGuid, jobHistory);
        public job_history GetLastJobHistory(Guid agentGuid) => Channel.GetLastJobHistory(agentGuid);
        public DateTime? GetLastReportedJobHistoryDateTime(Guid agentGuid) => Channel.GetLastReportedJobHistoryDateTime(agentGuid);
        /// <summary>
        /// The PlainText default is repeated here, so callers that omit the argument send
        /// PlainText.
        /// </summary>
        public void UpdateBackupLog(Guid agentGuid, long jobID, byte[] jobLog, LogFileType logFileType = LogFileType.PlainText) => Channel.UpdateBackupLog(agentGuid, jobID, jobLog, logFileType);
        public BackupPolicyBasicData[] GetBackupPolicies(Guid agentGuid) => Channel.GetBackupPolicies(agentGuid);
        public BackupPolicy GetBackupPolicy(Guid agentGuid, long policyID) => Channel.GetBackupPolicy(agentGuid, policyID);
        public BackupPolicy2 GetBackupPolicy2(Guid agentGuid, long policyID) => Channel.GetBackupPolicy2(agentGuid, policyID);
        public custom_selection_paths[] GetCustomSelectionPaths(Guid agentGuid, long customSelectionId) => Channel.GetCustomSelectionPaths(agentGuid, customSelectionId);
        /// <summary>
        /// Passes all twelve arguments in declaration order to the one-way operation. The call
        /// returns as soon as the message is sent.
        /// </summary>
        public void ReportBackupClientDetails(Guid agentGuid, int osPlatformId, string osName, string osEdition, string osServicePack,
            int osArchitecture, string osVersion, string backupClientType, string backupClientVersionNumber, string backupClientLicenseType,
            string backupClientLicense, int backupClientOemId) => Channel.ReportBackupClientDetails(agentGuid, osPlatformId, osName, osEdition, osServicePack,
            osArchitecture, osVersion, backupClientType, backupClientVersionNumber, backupClientLicenseType, backupClientLicense, backupClientOemId);
        public void ReportBackupClientXSPAccount(Guid agentGuid, string backupClientXSPAccount) => Channel.ReportBackupClientXSPAccount(agentGuid, backupClientXSPAccount);
        public void ActivateBackupPolicy(Guid agentGuid, BackupPolicy clientBackupPolicy, string userName) => Channel.ActivateBackupPolicy(agentGuid, clientBackupPolicy, userName);
        public void ActivateBackupPolicy2(Guid agentGuid, BackupPolicy2 clientBackupPolicy, string userName) => Channel.ActivateBackupPolicy2(agentGuid, clientBackupPolicy, userName);
        public void AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice) => Channel.AddAgentDevice(agentGuid, newAgentDevice);
        public void UpdateDeviceStatus(Guid agentGuid, int deviceType, long deviceIdOnManagementServer, string deviceStatusType, string deviceStatus) => Channel.UpdateDeviceStatus(agentGuid, deviceType, deviceIdOnManagementServer, deviceStatusType, deviceStatus);
        /// <summary>
        /// Returns the AgentSettings object the service sent back, not the one passed in.
        /// </summary>
        public AgentSettings SendReceiveAgentSettings(Guid agentGuid, AgentSettings agentSettings) => Channel.SendReceiveAgentSettings(agentGuid, agentSettings);
    }
}
