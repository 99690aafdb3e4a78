/*
 * Applied to a WCF service contract interface, this behavior makes every request-reply operation
 * declare a fixed set of shared fault types. It does this in Validate by adding a fault
 * description to each operation for any listed type the operation does not already declare.
 * Because of that, operations can report these faults without naming each one in their own fault
 * contracts. The remaining behavior hooks are left empty, so bindings and the client and dispatch
 * runtimes are not changed.
 */
using ManagementServer.Service.Library.Faults;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// Inherited is true, so the attribute also applies to interfaces that derive from the one it
    /// is placed on; AllowMultiple is false, so it appears at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public class CommonFaultsAttribute : Attribute, IContractBehavior
    {
        /// <summary>
        /// Each detail type listed here is attached to every request-reply operation of the
        /// contract it decorates.
        /// </summary>
        private static readonly Type[] Faults = new Type[] {
            typeof(AgentFault),
            typeof(AgentUnavailableFault),
            typeof(ApplicationUpdateFault),
            typeof(BackupClientBusyFault),
            typeof(BackupClientServiceComFault),
            typeof(BackupClientServiceConnectionFailedFault),
            typeof(BackupClientServiceIsOfflineFault),
            typeof(BackupFilesNotFoundFault),
            typeof(ConnectionFailedFault),
            typeof(EmptyMachineIdFault),
            typeof(FailedToConnectToHypervisorFault),
            typeof(FunctionFailureFault),
            typeof(HypervisorAlreadyExistsFault),
            typeof(HypervisorDoesNotExistFault),
            typeof(HypervisorNotFoundFault),
            typeof(InvalidReplicationStateChangeFault),
            typeof(InvalidServiceUrlFault),
            typeof(JobFileFromIdNotFoundFault),
            typeof(JobInProgressFault),
            typeof(JobIsNotRunningFault),
            typeof(JobIsRunningFault),
            typeof(JobNotFoundFault),
            typeof(LicenseServerUnavailableFault),
            typeof(LicenseValidationFault),
            typeof(MediaNotFoundFault),
            typeof(MissingParameterFault),
            typeof(MountOperationFailedFault),
            typeof(MountServiceNotRespondingFault),
            typeof(NoSuchVirtualMachineFault),
            typeof(OperationNotSupportedFault),
            typeof(PermissionFault),
            typeof(VirtualizationPreconditionFault),
            typeof(ProcessFailedFault),
            typeof(ResourceIsLockedFault),
            typeof(RestoreOperationFailedFault),
            typeof(ScheduleAlreadyExistsFault),
            typeof(ServiceFault),
            typeof(SessionNotFoundFault),
            typeof(SystemErrorFault),
            typeof(SnapshotFailedFault),
            typeof(SourceEqualsTargetFault),
            typeof(TargetMismatchFault),
            typeof(UnexpectedFault),
            typeof(UnknownHypervisorTypeFault),
            typeof(UnmappedPathFault),
            typeof(UpdateServiceFailureFault),
            typeof(ValidationFault),
            typeof(VirtualDiskInUseFault),
            typeof(VirtualizationAssertionFault),
            typeof(VirtualizationFault),
            typeof(VirtualMachineExistsFault),
            typeof(VirtualMachineFault),
            typeof(VirtualMachineNotFoundFault),
            typeof(VirtualMachineReassignedFault),
            typeof(VMwareToolsNotRunningFault),
        };

        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
        }

        /// <summary>
        /// Changes the contract description itself rather than only checking it, so a fault added
        /// here is part of the contract for every endpoint that uses it.
        /// </summary>
        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in contractDescription.Operations)
            {
                // One-way operations send no reply, so they cannot carry fault contracts and are
                // left as they are.
                if (operation.IsOneWay)
                {
                    continue;
                }

                foreach (Type fault in Faults)
                {
                    // Adding a fault only when no existing fault has the same detail type keeps an
                    // operation's own declaration and prevents duplicate entries for the same
                    // type.
                    if (operation.Faults.All(x => x.DetailType != fault))
                    {
                        operation.Faults.Add(MakeFault(fault));
                    }
                }
            }
        }

        private FaultDescription MakeFault(Type detailType)
        {
            // The value passed to the constructor becomes the fault's action, taken from a
            // Description attribute when the type has one and otherwise from the type name. For
            // example, a type carrying [Description("X")] gets action "X", while its Name is still
            // set to the type name.
            string name = detailType.Name;
            DescriptionAttribute descriptionAttribute = (DescriptionAttribute)Attribute.GetCustomAttribute(detailType, typeof(DescriptionAttribute));
            if (descriptionAttribute != null)
            {
                name = descriptionAttribute.Description;
            }

            return new FaultDescription(name) { DetailType = detailType, Name = detailType.Name };
        }
    }
}
