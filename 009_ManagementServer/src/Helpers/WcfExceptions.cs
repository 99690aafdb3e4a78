/*
 * Turns exceptions from service calls into user-facing dialogs. The main HandleWcfException walks
 * an ordered chain of type tests, from the specific FaultException<T> detail types down to plain
 * FaultException and then a few communication and timeout exceptions. It builds a header and text
 * from ApplicationStrings or the exception, then shows them in a RadWindow alert. A static flag
 * set while that alert is open makes later calls do nothing until it closes. The DataForm overload
 * pushes validation details onto form fields instead, and HandleErrors passes the first non-null
 * exception of a batch to the main handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Assets.Resources;
using ManagementServer.ManagementService;
using Telerik.Windows.Controls;

namespace ManagementServer.Helpers
{
    /// <summary>
    /// Has no instance state; the only shared state is the open-alert flag below.
    /// </summary>
    public static class WcfExceptions
    {
        /// <summary>
        /// Shared by every call. It is true from the moment an alert from the end of
        /// HandleWcfException(Exception) opens until that alert closes. The message box,
        /// ErrorWindow and the DataForm overload's alerts neither set nor clear it.
        /// </summary>
        private static bool isErrorWindowOpen;

        /// <summary>
        /// The branch is picked by the runtime type of e, and the first match wins, so derived
        /// types must be tested before their bases. Most branches only fill parameters; the
        /// reassigned-VM case and the final fallback show their own UI and return early.
        /// </summary>
        public static void HandleWcfException(Exception e)
        {
            // Inside a design tool no dialog is shown at all, so views previewed there do not open
            // windows.
            if (DesignerProperties.IsInDesignTool)
                return;

            // While an alert from this method is on screen, any further exception is dropped
            // rather than queued; it is never shown later.
            if (isErrorWindowOpen)
                return;

            // Stays null until a branch assigns it; the block at the end only shows an alert when
            // it is set.
            DialogParameters parameters = null;

            if (e is FaultException<ValidationFault>)
            {
                var fe = e as FaultException<ValidationFault>;

                // The builder starts with the fault's Message, and each detail message is appended
                // followed by a line break. The first detail therefore follows that Message
                // directly: Message "Invalid" with details "A" and "B" gives "InvalidA", newline,
                // "B", newline.
                var sb = new StringBuilder(fe.Message);
                var faultDetail = fe.Detail;
                foreach (var detail in faultDetail.Details)
                    sb.AppendLine(detail.Message);

                parameters = new DialogParameters
                {    
                    Header = ApplicationStrings.ValidationErrors,
                    Content = sb.ToString()
                };
            }
            else if (e is FaultException<AgentFault>)
            {
                // Unlike most branches, which use fixed text, this one shows the message carried
                // in the fault's detail object.
                var fe = e as FaultException<AgentFault>;

                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.AgentFault,
                    Content = fe.Detail.Message
                };
            }
            else if (e is FaultException<AgentUnavailableFault>)
            {
                // The header and text are fixed, so nothing the fault carries reaches the user.
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.AgentUnavailable,
                    Content = ApplicationStrings.TheSelectedAgentIsUnavailableAtThisTime
                };
            }
            else if (e is FaultException<ApplicationUpdateFault>)
            {
                // Shares its text with the UpdateServiceFailureFault branch further down, so both
                // fault types show the same message.
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToCheckForBackupClientApplicationUpdates
                };
            }
            else if (e is FaultException<BackupClientBusyFault>)
            {
                // From here to VMwareToolsNotRunningFault, except where noted, each fault type
                // maps to one fixed ApplicationStrings message under the generic error title, and
                // the fault's detail and Message are not shown.
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AgentIsBusy
                };
            }
            else if (e is FaultException<BackupClientServiceComFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AGenericExceptionOccurredInTheBackupClientService
                };
            }
            else if (e is FaultException<BackupClientServiceConnectionFailedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToConnectToBackupClientService
                };
            }
            else if (e is FaultException<BackupClientServiceIsOfflineFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.BackupClientServiceIsOffline
                };
            }
            else if (e is FaultException<BackupFilesNotFoundFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.NoBackupFilesWereFoundInTheSpecifiedDestinationDirectory
                };
            }
            else if (e is FaultException<ConnectionFailedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.CouldNotConnectToTheSpecifiedHypervisor
                };
            }
            else if (e is FaultException<EmptyMachineIdFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToAddTheVirtualMachineBecauseItsIdIsEmpty
                };
            }
            else if (e is FaultException<FailedToConnectToHypervisorFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToConnectToHypervisor
                };
            }
            else if (e is FaultException<FunctionFailureFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.ABackupClientServiceFunctionFailed
                };
            }
            else if (e is FaultException<HypervisorAlreadyExistsFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.HypervisorAlreadyExists
                };
            }
            else if (e is FaultException<HypervisorDoesNotExistFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedHypervisorDoesNotExist
                };
            }
            else if (e is FaultException<HypervisorNotFoundFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedHypervisorCouldNotBeFoundInTheBackupClientConfiguration
                };
            }
            else if (e is FaultException<InvalidReplicationStateChangeFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheRequestedReplicationStateChangeIsInvalid
                };
            }
            else if (e is FaultException<InvalidServiceUrlFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedServiceUrlIsInvalid
                };
            }
            else if (e is FaultException<JobFileFromIdNotFoundFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToFindAJobScriptFileMatchingTheSpecifiedJobId
                };
            }
            else if (e is FaultException<JobInProgressFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToStartTheJobBecauseAnotherJobIsAlreadyInProgress
                };
            }
            else if (e is FaultException<JobIsNotRunningFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedJobIsNotRunning
                };
            }
            else if (e is FaultException<JobIsRunningFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToPerformTheSpecifiedOperationBecauseAJobIsAlreadyRunning
                };
            }
            else if (e is FaultException<JobNotFoundFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedJobWasNotFoundInTheBackupClientConfiguration
                };
            }
            else if (e is FaultException<MissingParameterFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.OneOrMoreParametersAreMissing
                };
            }
            else if (e is FaultException<MountOperationFailedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheMountOrUnmountOperationFailed
                };
            }
            else if (e is FaultException<NoSuchVirtualMachineFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AVirtualMachineCouldNotBeFoundWithTheSpecifiedId
                };
            }
            else if (e is FaultException<OperationNotSupportedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheRequestedOperationIsNotSupportedByTheTargetHypervisor
                };
            }
            else if (e is FaultException<PermissionFault>)
            {
                // Shows the FaultException's own Message rather than anything from the
                // PermissionFault detail, under a permission-specific header.
                var fe = e as FaultException<PermissionFault>;

                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.PermissionFault,
                    Content = fe.Message
                };
            }
            else if (e is FaultException<PreconditionFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.OneOrMoreValuesDoNotFallWithinTheExpectedRange
                };
            }
            else if (e is FaultException<ProcessFailedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AProcessFailed
                };
            }
            else if (e is FaultException<RestoreOperationFailedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheRestoreOperationFailedForTheSpecifiedBackupJob
                };
            }
            else if (e is FaultException<ScheduleAlreadyExistsFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AScheduleAlreadyExistsForTheSpecifiedBackupJob
                };
            }
            else if (e is FaultException<ServiceFault>)
            {
                // Like PermissionFault, this shows the exception's Message under its own
                // ServiceFault header.
                var fe = e as FaultException<ServiceFault>;

                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ServiceFault,
                    Content = fe.Message
                };
            }
            else if (e is FaultException<SnapshotFailedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AVolumeShadowCopySnapshotFailed
                };
            }
            else if (e is FaultException<SourceEqualsTargetFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedSourceAndTargetVirtualMachinesAppearToBeTheSame
                };
            }
            else if (e is FaultException<TargetMismatchFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheTargetVirtualMachineExistsButDoesNotBelongToTheSourceVirtualMachinePleaseProvideADifferentTargetFolderOrTargetVirtualMachineName
                };
            }
            else if (e is FaultException<UnexpectedFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AnUnexpectedErrorOccurredInTheBackupClientService
                };
            }
            else if (e is FaultException<UnknownHypervisorTypeFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedHypervisorTypeIsNotSupported
                };
            }
            else if (e is FaultException<UnmappedPathFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToObtainTheHypervisorPathBecauseTheRootObjectHasNotBeenSet
                };
            }
            else if (e is FaultException<UpdateServiceFailureFault>)
            {
                // Same text as the ApplicationUpdateFault branch.
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToCheckForBackupClientApplicationUpdates
                };
            }
            else if (e is FaultException<VirtualDiskInUseFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.FailedToMountTheVirtualDiskBecauseItIsInUseByAnotherProcess
                };
            }
            else if (e is FaultException<VirtualizationAssertionFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.OneOrMoreValuesWereUnexpected
                };
            }
            else if (e is FaultException<VirtualizationFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AGenericVirtualizationExceptionOccurredInTheBackupClientService
                };
            }
            else if (e is FaultException<VirtualMachineExistsFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheSpecifiedVirtualMachineAlreadyExistsInTheBackupClientConfiguration
                };
            }
            else if (e is FaultException<VirtualMachineFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.AGenericVirtualizationBaseExceptionOccurredInTheBackupClientService
                };
            }
            else if (e is FaultException<VirtualMachineNotFoundFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheRequestedVirtualMachineCouldNotBeFoundInTheBackupClientConfiguration
                };
            }
            else if (e is FaultException<VirtualMachineReassignedFault>)
            {
                // The one informational case: a standard MessageBox with an OK button, followed by
                // a return. The return skips the alert block, so the open-window flag is not set
                // for this box.
                MessageBox.Show(
                    ApplicationStrings.TheVirtualMachineHasBeenReassignedToTheRequestingHost,
                    ApplicationStrings.Information, MessageBoxButton.OK);
                return;
            }
            else if (e is FaultException<VMwareToolsNotRunningFault>)
            {
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ErrorWindowTitle,
                    Content = ApplicationStrings.TheRequestedOperationFailedBecauseVMwareToolsIsNotRunning
                };
            }
            else if (e is FaultException)
            {
                // Catches any FaultException not matched above, including FaultException<T> for
                // detail types without a branch of their own, because every FaultException<T>
                // derives from FaultException. A new typed branch must go above this one or it
                // will never be reached.
                var fe = e as FaultException;

                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.Fault,
                    Content = fe.Message
                };
            }
            else if (e is SecurityAccessDeniedException)
            {
               // Not a typed service fault, so the exception's own message is shown under the
               // access-denied header.
               parameters = new DialogParameters
                {
                    Header = ApplicationStrings.AccessDenied,
                    Content = e.Message,
                }; 
            }
            else if (e is EndpointNotFoundException)
            {
                // An unreachable endpoint is shown under the same generic Fault header as an
                // unmatched FaultException, with the exception text as content.
                var fe = e as EndpointNotFoundException;
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.Fault,
                    Content = fe.Message,
                }; 
            }
            else if (e is TimeoutException)
            {
                // The timeout text comes straight from the exception.
                parameters = new DialogParameters
                {
                    Header = ApplicationStrings.Timeout,
                    Content = e.Message,
                }; 
            }
            else
            {
                // Anything else goes to ErrorWindow. The return skips the alert block, so the flag
                // is neither set nor cleared for that window.
                ErrorWindow.CreateNew(e);
                return;
            }

            if (parameters != null)
            {
                // Both handlers are attached before the alert is shown, so the flag follows the
                // window's real lifetime. It becomes true only once the window has opened, and
                // closing the window lets the next exception through.
                parameters.Opened = (sender, args) => { isErrorWindowOpen = true; };
                parameters.Closed = (sender, args) => { isErrorWindowOpen = false; };
                // Shows a Telerik alert with the header and content gathered above.
                RadWindow.Alert(parameters);
            }
        }

        /// <summary>
        /// Extension for a DataForm. Validation faults appear inline on the form instead of in a
        /// dialog, and ServiceFault and access-denied errors get an alert. Everything else goes to
        /// ErrorWindow, including typed faults the main overload handles, such as AgentFault. This
        /// overload does not check the design tool or the open-window flag, and its alerts do not
        /// set that flag.
        /// </summary>
        public static void HandleWcfException(this DataForm dataForm, Exception e)
        {
            if (e is FaultException<ValidationFault>)
            {
                var fe = e as FaultException<ValidationFault>;

                var faultDetail = fe.Detail;
                foreach (var detail in faultDetail.Details)
                {
                    // Each detail's Key is looked up as an element name inside the form's content;
                    // only a FrameworkElement match takes the message.
                    var fwe = dataForm.FindNameInContent(detail.Key) as FrameworkElement;
                    if (fwe != null)
                    {
                        // SetValidation receives the message before RaiseValidationError is called
                        // on the same element.
                        fwe.SetValidation(detail.Message);
                        fwe.RaiseValidationError();
                    }
                    else
                    {
                        // A detail whose Key finds no element, or finds something that is not a
                        // FrameworkElement, is added to the form's validation summary, so its
                        // message still appears.
                        dataForm.ValidationSummary.Errors.Add(new ValidationSummaryItem(detail.Message));
                    }
                }
            }
            else if (e is FaultException<ServiceFault>)
            {
                var fe = e as FaultException<ServiceFault>;
                // The header differs from the main overload's ServiceFault header; the content is
                // again the exception's Message.
                var parameters = new DialogParameters
                {
                    Header = ApplicationStrings.ServiceFaultInvokingService,
                    Content = fe.Message
                }; 
                RadWindow.Alert(parameters);
            }
            else if (e is SecurityAccessDeniedException)
            {
                var parameters = new DialogParameters
                {
                    Header = ApplicationStrings.AccessDenied,
                    Content = e.Message
                };
                RadWindow.Alert(parameters);
            }
            else
            {
                // Any other exception type, typed faults included, opens ErrorWindow here.
                ErrorWindow.CreateNew(e);
            }
        }

        /// <summary>
        /// Returns whether any non-null exception was passed in. The loop returns on its first
        /// pass, so only the first non-null exception is handled and the rest are ignored. For
        /// example, (null, a, b) passes a to HandleWcfException and returns true, while no
        /// arguments or all nulls return false with no UI. True is returned even when the handler
        /// shows nothing because an alert is already open or a design tool is active.
        /// </summary>
        public static bool HandleErrors(params Exception[] exceptions)
        {
            foreach (var exception in exceptions.Where(ex => ex != null))
            {
                HandleWcfException(exception);
                return true;
            }
            return false;
        }
    }
}
