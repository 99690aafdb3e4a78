/*
 * Empty data contract classes meant as the typed detail of a FaultException<T>, so that a client
 * can tell one failure from another by the contract's name and namespace alone. Every class pins
 * both values in its attribute. Renaming a C# class therefore leaves the wire name unchanged,
 * while editing a Name or the shared Namespace string changes the contract that a client must
 * match. No class has a DataMember, so the serialized detail has no content, and any message text
 * has to travel in the FaultException's reason instead.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.Faults
{
    // The fault details CommonFaultsAttribute declares on every two-way operation of the management
    // contract. Each is known to the client by its data contract name alone; none carries data.

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "ApplicationUpdateFault")]
    public class ApplicationUpdateFault
    {
    }

    /// <summary>
    /// Each class is a plain reference type with only the implicit public parameterless
    /// constructor, which is what both the serializer and a throwing operation use to create it.
    /// None derives from another, so catching one fault type never catches a second one.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "BackupClientServiceComFault")]
    public class BackupClientServiceComFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "BackupClientServiceConnectionFailedFault")]
    public class BackupClientServiceConnectionFailedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "BackupClientServiceIsOfflineFault")]
    public class BackupClientServiceIsOfflineFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "BackupFilesNotFoundFault")]
    public class BackupFilesNotFoundFault
    {
    }

    /// <summary>
    /// ConnectionFailedFault and BackupClientServiceConnectionFailedFault are separate contract
    /// names. A client handler written for one of them is not reached by the other, so code that
    /// handles connection failures has to list both.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "ConnectionFailedFault")]
    public class ConnectionFailedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "EmptyMachineIdFault")]
    public class EmptyMachineIdFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "FailedToConnectToHypervisorFault")]
    public class FailedToConnectToHypervisorFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "FunctionFailureFault")]
    public class FunctionFailureFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "HypervisorAlreadyExistsFault")]
    public class HypervisorAlreadyExistsFault
    {
    }

    /// <summary>
    /// HypervisorDoesNotExistFault here and HypervisorNotFoundFault below are two distinct
    /// contracts with no shared base type, so a client has to handle each of them on its own.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "HypervisorDoesNotExistFault")]
    public class HypervisorDoesNotExistFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "HypervisorNotFoundFault")]
    public class HypervisorNotFoundFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "InvalidReplicationStateChangeFault")]
    public class InvalidReplicationStateChangeFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "InvalidServiceUrlFault")]
    public class InvalidServiceUrlFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "JobFileFromIdNotFoundFault")]
    public class JobFileFromIdNotFoundFault
    {
    }

    /// <summary>
    /// JobInProgressFault, JobIsNotRunningFault and JobIsRunningFault differ only by name on the
    /// wire, because none of them carries data. The detail type alone therefore tells the client
    /// which of these conditions it met.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "JobInProgressFault")]
    public class JobInProgressFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "JobIsNotRunningFault")]
    public class JobIsNotRunningFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "JobIsRunningFault")]
    public class JobIsRunningFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "JobNotFoundFault")]
    public class JobNotFoundFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "MediaNotFoundFault")]
    public class MediaNotFoundFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "MissingParameterFault")]
    public class MissingParameterFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "MountOperationFailedFault")]
    public class MountOperationFailedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "MountServiceNotRespondingFault")]
    public class MountServiceNotRespondingFault
    {
    }

    /// <summary>
    /// NoSuchVirtualMachineFault and VirtualMachineNotFoundFault are likewise two separate contract
    /// names. A client that catches only one of them does not see the other.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "NoSuchVirtualMachineFault")]
    public class NoSuchVirtualMachineFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "OperationNotSupportedFault")]
    public class OperationNotSupportedFault
    {
    }

    /// <summary>
    /// This class sits out of alphabetical order. The position of a class in this file has no
    /// effect on its contract, so a new fault can be added anywhere in the namespace.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualizationPreconditionFault")]
    public class VirtualizationPreconditionFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "ProcessFailedFault")]
    public class ProcessFailedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "ResourceIsLockedFault")]
    public class ResourceIsLockedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "RestoreOperationFailedFault")]
    public class RestoreOperationFailedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "ScheduleAlreadyExistsFault")]
    public class ScheduleAlreadyExistsFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "SessionNotFoundFault")]
    public class SessionNotFoundFault
    {
    }

    /// <summary>
    /// SystemErrorFault is listed before SnapshotFailedFault. As above, declaration order only
    /// affects how easy the file is to read.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "SystemErrorFault")]
    public class SystemErrorFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "SnapshotFailedFault")]
    public class SnapshotFailedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "SourceEqualsTargetFault")]
    public class SourceEqualsTargetFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "TargetMismatchFault")]
    public class TargetMismatchFault
    {
    }

    /// <summary>
    /// Nothing in this class makes it a catch-all. Like every other class here it is simply a
    /// contract name with no content.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "UnexpectedFault")]
    public class UnexpectedFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "UnknownHypervisorTypeFault")]
    public class UnknownHypervisorTypeFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "UnmappedPathFault")]
    public class UnmappedPathFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "UpdateServiceFailureFault")]
    public class UpdateServiceFailureFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualDiskInUseFault")]
    public class VirtualDiskInUseFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualizationAssertionFault")]
    public class VirtualizationAssertionFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualizationFault")]
    public class VirtualizationFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualMachineExistsFault")]
    public class VirtualMachineExistsFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualMachineFault")]
    public class VirtualMachineFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualMachineNotFoundFault")]
    public class VirtualMachineNotFoundFault
    {
    }

    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VirtualMachineReassignedFault")]
    public class VirtualMachineReassignedFault
    {
    }

    /// <summary>
    /// XML names are matched case-sensitively, so the mixed case of VMware in both the Name and the
    /// class must be kept exactly on the client and the service side.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver", Name = "VMwareToolsNotRunningFault")]
    public class VMwareToolsNotRunningFault
    {
    }

}
